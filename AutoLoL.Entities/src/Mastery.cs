using System.Collections.Generic;
using System.ComponentModel;

namespace AutoLoL.Entities {
    public class Mastery : INotifyPropertyChanged {
        private int _rank;

        public int MasteryId { get; set; }
        public string Name { get; set; }
        public int MaxRank { get; set; }

        /// <summary>
        /// The 0-based row in its tree.
        /// </summary>
        public int Row { get; set; }
        public int Column { get; set; }

        /// <summary>
        /// The points the tree's earlier rows must hold before this mastery can be ranked.
        /// </summary>
        public int RequiredPoints { get; set; }

        /// <summary>
        /// The id of the mastery that must be at its max rank first, 0 when there is none.
        /// </summary>
        public int PrereqId { get; set; }

        /// <summary>
        /// The full path of the icon file.
        /// </summary>
        public string IconPath { get; set; }

        /// <summary>
        /// One text per rank.
        /// </summary>
        public List<string> Descriptions { get; set; }

        public int Rank {
            get { return _rank; }
            set {
                _rank = value;
                OnPropertyChanged("Rank");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName) {
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
