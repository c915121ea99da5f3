using System;
using System.Collections.Generic;
using System.Linq;
using WindowsInput;
using WindowsInput.Native;
using System.Threading;
using AutoLoL.Entities;
using AutoLoL.Logic.DranoZaTools;
using AutoLoL.Logic.Windows;
using AutoLoL.Shared;

namespace AutoLoL.Logic.Automation
{
    /// <summary>
    /// Sends preset chat messages while the modifier key is held and numbered hotkeys are pressed
    /// in sequence to walk down the chat item tree.
    /// </summary>
    public class AutoChat
    {
        /// <summary>
        /// Messages are typed in pieces of this many characters, with a pause after each one.
        /// </summary>
        private const int CHUNK_SIZE = 15;

        /// <summary>
        /// Tracks keys that are currently held; a message is not sent while any of them is down, so
        /// the typed text is not mixed with real key presses.
        /// </summary>
        private static Dictionary<KeyboardHook.VKeys, bool> _preventKeyStatus = null;
        private static bool      _isModifierDown     = false;
        private static bool      _isMessageSending   = false;

        private static System.Media.SoundPlayer _errorSound = null;

        private static ChatItem  _selectedChatItem   = null;
        /// <summary>
        /// Starts at the current time, so nothing can be sent in the first two seconds.
        /// </summary>
        private static DateTime  _lastMessageSend    = DateTime.Now;

        private static KeyboardHook _keyboardHook = null;

        private static void Init()
        {
            _errorSound = new System.Media.SoundPlayer(Constants.ERROR_SOUND);
            _errorSound.LoadAsync();

            _keyboardHook = new KeyboardHook();
            _keyboardHook.KeyDown += new KeyboardHook.KeyboardHookCallback(KeyboardHook_KeyDown);
            _keyboardHook.KeyUp += new KeyboardHook.KeyboardHookCallback(KeyboardHook_KeyUp);

            _preventKeyStatus = new Dictionary<KeyboardHook.VKeys, bool>();
            _preventKeyStatus.Add(KeyboardHook.VKeys.SPACE, false);
            _preventKeyStatus.Add(KeyboardHook.VKeys.LMENU, false);
            _preventKeyStatus.Add(KeyboardHook.VKeys.MENU, false);
            _preventKeyStatus.Add(KeyboardHook.VKeys.RMENU, false);
            _preventKeyStatus.Add(KeyboardHook.VKeys.LCONTROL, false);
            _preventKeyStatus.Add(KeyboardHook.VKeys.CONTROL, false);
            _preventKeyStatus.Add(KeyboardHook.VKeys.RCONTROL, false);
            _preventKeyStatus.Add(KeyboardHook.VKeys.LSHIFT, false);
            _preventKeyStatus.Add(KeyboardHook.VKeys.SHIFT, false);
            _preventKeyStatus.Add(KeyboardHook.VKeys.RSHIFT, false);
            _preventKeyStatus.Add(KeyboardHook.VKeys.LWIN, false);
            _preventKeyStatus.Add(KeyboardHook.VKeys.RWIN, false);
            _preventKeyStatus.Add(KeyboardHook.VKeys.CAPITAL, false);
            _preventKeyStatus.Add(KeyboardHook.VKeys.RETURN, false);
            _preventKeyStatus.Add(KeyboardHook.VKeys.LEFT, false);
            _preventKeyStatus.Add(KeyboardHook.VKeys.RIGHT, false);
            _preventKeyStatus.Add(KeyboardHook.VKeys.UP, false);
            _preventKeyStatus.Add(KeyboardHook.VKeys.DOWN, false);
            _preventKeyStatus.Add(KeyboardHook.VKeys.TAB, false);
            _preventKeyStatus.Add(KeyboardHook.VKeys.END, false);
            _preventKeyStatus.Add(KeyboardHook.VKeys.HOME, false);
            _preventKeyStatus.Add(KeyboardHook.VKeys.DELETE, false);
            _preventKeyStatus.Add(KeyboardHook.VKeys.INSERT, false);
            _preventKeyStatus.Add(KeyboardHook.VKeys.PRIOR, false);
            _preventKeyStatus.Add(KeyboardHook.VKeys.NEXT, false);
            _preventKeyStatus.Add(KeyboardHook.VKeys.BACK, false);
            _preventKeyStatus.Add(KeyboardHook.VKeys.NUMLOCK, false);
            _preventKeyStatus.Add(KeyboardHook.VKeys.SNAPSHOT, false);
            _preventKeyStatus.Add(KeyboardHook.VKeys.ESCAPE, false);
        }

        /// <summary>
        /// The hook and sound are created on first use only; later calls just install the hook
        /// again.
        /// </summary>
        public static void StartListening()
        {
            if (_keyboardHook == null)
            {
                Init();
            }

            _keyboardHook.Install();
        }

        public static void StopListening()
        {
            if (_keyboardHook != null)
            {
                _keyboardHook.Uninstall();
            }
        }

        private static void KeyboardHook_KeyDown(KeyboardHook.VKeys key)
        {
            // The modifier key is never recorded as a blocking key, even if it is in the blocking
            // list.
            if ((int)key == UserSettings.Instance.AutoChatModifierKey)
            {
                _isModifierDown = true;
            }
            else if (_preventKeyStatus.ContainsKey(key))
            {
                _preventKeyStatus[key] = true;
            }

            // Key presses are ignored while a message is being typed, so the simulated keys do not
            // change the selection.
            if (!_isMessageSending && _isModifierDown && UserSettings.Instance.AutoChatKeys.Contains((int)key))
            {
                // Chat item indexes start at 1: the first configured hotkey picks index 1.
                var autoChatItemIndex = Array.IndexOf(UserSettings.Instance.AutoChatKeys, (int)key) + 1;
                if (_selectedChatItem == null)
                {
                    // SingleOrDefault gives null when no item has this index and throws when two
                    // do.
                    _selectedChatItem = UserSettings.Instance.ChatItems.Where(c => c.Index == autoChatItemIndex).SingleOrDefault();
                }
                else if(_selectedChatItem.Children != null)
                {
                    _selectedChatItem = _selectedChatItem.Children.Where(c => c.Index == autoChatItemIndex).SingleOrDefault();
                }
                else
                {
                    // Pressing another hotkey after reaching a leaf item resets the selection and
                    // plays the error sound.
                    _selectedChatItem = null;
                    _errorSound.Play();
                }
            }
        }

        private static void KeyboardHook_KeyUp(KeyboardHook.VKeys key)
        {
            if (_preventKeyStatus.ContainsKey(key))
            {
                _preventKeyStatus[key] = false;
            }

            if ((int)key == UserSettings.Instance.AutoChatModifierKey)
            {
                try
                {
                    using (var window = new GameWindow())
                    {
                        if (window.IsForegroundWindow && _selectedChatItem != null)
                        {
                            // Sending is refused when the selected item still has children, when
                            // under two seconds have passed since the last message, or when any
                            // blocking key is still held.
                            if (_selectedChatItem.Children != null || (DateTime.Now - _lastMessageSend).TotalSeconds < Constants.AUTOCHAT_MIN_INTERVAL || _preventKeyStatus.Values.Contains(true))
                            {
                                _errorSound.Play();
                            }
                            else
                            {
                                _lastMessageSend = DateTime.Now;
                                _isMessageSending = true;
                                SendMessage(_selectedChatItem.Title);
                                _isMessageSending = false;
                            }
                        }
                    }
                }
                catch { }

                // The selection is always reset when the modifier is released, whether or not
                // anything was sent.
                _isModifierDown = false;
                _selectedChatItem = null;
            }
        }

        /// <summary>
        /// Presses Enter to open chat, types the parsed text, then presses Enter again to send it.
        /// </summary>
        public static void SendMessage(string text)
        {
            text = ParseMessage(text);

            var sim = new KeyboardSimulator();
            sim.KeyPress(VirtualKeyCode.RETURN);

            // The pause gives the chat box time to open before typing starts.
            Thread.Sleep(200);

            for (int i = 0; i < text.Length; i += CHUNK_SIZE)
            {
                // The last piece is shorter: for a 40 character text the pieces start at 0, 15 and
                // 30, and the last has 15 - (30 + 15 - 40) = 10 characters.
                int chunkLength = CHUNK_SIZE - Math.Max(i + CHUNK_SIZE - text.Length, 0);
                var chunk = text.Substring(i, chunkLength);

                sim.TextEntry(chunk);

                Thread.Sleep(100);
            }

            sim.KeyPress(VirtualKeyCode.RETURN);
        }

        /// <summary>
        /// Replaces every {type} or {type:param} placeholder. {t} becomes the current time as
        /// HH:mm:ss and {t:90} the time 90 seconds from now; any other type or a non-numeric
        /// parameter becomes an empty string.
        /// </summary>
        private static string ParseMessage(string text)
        {
            while (true)
            {
                int bracketStart = text.IndexOf("{");
                // A "{" with no closing "}" after it ends parsing and the rest is kept as typed.
                if (bracketStart > -1)
                {
                    int bracketEnd = text.IndexOf("}", bracketStart);
                    if (bracketEnd > -1)
                    {
                        string before = text.Substring(0, bracketStart);
                        string after = text.Substring(bracketEnd + 1);

                        string bracketText = text.Substring(bracketStart + 1, bracketEnd - bracketStart - 1);

                        string typeStr = null;
                        string paramStr = null;

                        var delim = bracketText.IndexOf(":");
                        if (delim > -1)
                        {
                            typeStr = bracketText.Substring(0, delim);
                            paramStr = bracketText.Substring(delim + 1);
                        }
                        else
                        {
                            typeStr = bracketText;
                        }

                        string methodResult = string.Empty;

                        switch (typeStr)
                        {
                            case "t":
                                var now = DateTime.Now;

                                if(paramStr != null)
                                {
                                    int seconds = 0;
                                    if(int.TryParse(paramStr, out seconds))
                                    {
                                        var dt = now.AddSeconds(seconds);
                                        methodResult = dt.ToString("HH:mm:ss");
                                    }
                                }
                                else 
                                {
                                    methodResult = now.ToString("HH:mm:ss");
                                }
                                break;
                        }

                        text = before + methodResult + after;
                        // Searching starts over from the beginning each time, so braces produced
                        // by a replacement would be parsed as well.
                        continue;
                    }
                }

                break;
            }

            return text;
        }
    }
}
