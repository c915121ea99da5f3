using System.Collections.Generic;

namespace AutoLoL.Entities {
    /// <summary>
    /// One node of the auto chat tree: a leaf holds a message, a node with Children a menu.
    /// </summary>
    public class ChatItem {
        /// <summary>
        /// Used by the settings file when it reads the tree back.
        /// </summary>
        public ChatItem() {
        }

        public ChatItem(int index, string title) {
            Index = index;
            Title = title;
        }

        public int Index { get; set; }
        public string Title { get; set; }

        /// <summary>
        /// Null for a leaf.
        /// </summary>
        public List<ChatItem> Children { get; set; }
    }
}
