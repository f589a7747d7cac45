/*
 * Models one message of an AI conversation as an observable object: each property keeps a private
 * field and raises PropertyChanged only when an assignment actually changes the value, so a bound
 * view refreshes without repeat events. The event is raised after the field is updated, so a
 * handler that reads the property sees the new value.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace EVRINO.Belsatix.Busines.Definitions
{
    public class CTalk_AI : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields, one per public property; writing a field directly skips the change check
        /// and raises no event.
        /// </summary>
        private int _id;
        private DateTime _dateSend;
        private int? _topicID;
        private string? _message;
        private bool _flagAssistant;
        private bool _flagIsStimulation;
        private bool _flagFail;
        private string? _fileName;
        private int? _fileID;
        private string? _fileData;
        private bool _flagIsTempered;
        private bool _flagIsNoApi;

        public int ID
        {
            get => _id;
            set
            {
                // The inequality test drops repeat assignments: setting ID to 5 twice raises one
                // event, not two.
                if (_id != value)
                {
                    _id = value;
                    OnPropertyChanged(nameof(ID));
                }
            }
        }

        public DateTime Date_Send
        {
            get => _dateSend;
            set
            {
                // DateTime equality compares ticks only, so two values with the same ticks but a
                // different Kind count as equal and raise nothing.
                if (_dateSend != value)
                {
                    _dateSend = value;
                    OnPropertyChanged(nameof(Date_Send));
                }
            }
        }

        public int? TopicID
        {
            get => _topicID;
            set
            {
                // For int? the comparison is lifted, so null to null is equal and raises nothing,
                // while null to 3 raises one event.
                if (_topicID != value)
                {
                    _topicID = value;
                    OnPropertyChanged(nameof(TopicID));
                }
            }
        }

        public string? Message
        {
            get => _message;
            set
            {
                // Strings compare by content, so assigning a different string object with the same
                // text raises no event.
                if (_message != value)
                {
                    _message = value;
                    OnPropertyChanged(nameof(Message));
                }
            }
        }

        public bool Flag_Assistant
        {
            get => _flagAssistant;
            set
            {
                if (_flagAssistant != value)
                {
                    _flagAssistant = value;
                    OnPropertyChanged(nameof(Flag_Assistant));
                }
            }
        }
        public bool Flag_IsStimulation
        {
            get => _flagIsStimulation;
            set
            {
                if (_flagIsStimulation != value)
                {
                    _flagIsStimulation = value;
                    OnPropertyChanged(nameof(Flag_IsStimulation));
                }
            }
        }
        
        public bool Flag_Fail
        {
            get => _flagFail;
            set
            {
                if (_flagFail != value)
                {
                    _flagFail = value;
                    OnPropertyChanged(nameof(Flag_Fail));
                }
            }
        }

        public string? FileName
        {
            get => _fileName;
            set
            {
                if (_fileName != value)
                {
                    _fileName = value;
                    OnPropertyChanged(nameof(FileName));
                }
            }
        }

        public int? FileID
        {
            get => _fileID;
            set
            {
                if (_fileID != value)
                {
                    _fileID = value;
                    OnPropertyChanged(nameof(FileID));
                }
            }
        }

        public string? File_Data
        {
            get => _fileData;
            set
            {
                if (_fileData != value)
                {
                    _fileData = value;
                    OnPropertyChanged(nameof(File_Data));
                }
            }
        }

        public bool Flag_IsTempered
        {
            get => _flagIsTempered;
            set
            {
                if (_flagIsTempered != value)
                {
                    _flagIsTempered = value;
                    OnPropertyChanged(nameof(Flag_IsTempered));
                }
            }
        }
        

        public bool Flag_IsNoApi
        {
            get => _flagIsNoApi;
            set
            {
                if (_flagIsNoApi != value)
                {
                    _flagIsNoApi = value;
                    OnPropertyChanged(nameof(Flag_IsNoApi));
                }
            }
        }

        /// <summary>
        /// Handlers run synchronously on whichever thread performs the assignment, before the
        /// setter returns.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the property name when a caller leaves it out, though each
        /// setter here passes it with nameof. The null-conditional call makes raising with no
        /// subscribers a no-op, and being protected virtual lets a subclass change how notices go
        /// out.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
