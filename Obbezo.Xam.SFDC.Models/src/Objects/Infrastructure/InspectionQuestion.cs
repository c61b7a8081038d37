/*
 * Holds one inspection question and the answer entered for it, shaped for Newtonsoft.Json with
 * short property names and for binding by a Xamarin.Forms view. Definition fields such as answer
 * type, limits, warnings and the option list arrive with the question. The answer sits in several
 * typed properties, and of those only Answer, Image and ImageType are serialized. Every setter
 * ignores a value equal to the current one. PropertyChanged is raised only by ImgSourcce and by
 * YesAnswer and NoAnswer, which keep each other exclusive, while TimePeriodAnswer converts a
 * four-element list into TimeAnswer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace Obbezo.Xam.SFDC.Models.Objects.Infrastructure
{
    /// <summary>
    /// Implements INotifyPropertyChanged, but a bound view hears only about the properties that
    /// raise the event, so later changes to the others are not pushed to it.
    /// </summary>
    public class InspectionQuestion : INotifyPropertyChanged
    {
        long _obbezoInspectionId;
        /// <summary>
        /// The short keys used throughout must match the JSON the question is exchanged in;
        /// renaming a C# property is harmless, but changing a key is not.
        /// </summary>
        [JsonProperty("iid")]
        public long ObbezoInspectionID
        {
            get { return _obbezoInspectionId; }
            set
            {
                // This same-value guard is repeated in every setter; where no event follows, it
                // only skips the write.
                if (_obbezoInspectionId == value)
                    return;
                _obbezoInspectionId = value;
            }
        }

        long _obbezoInspectionTemplateId;
        [JsonProperty("tid")]
        public long ObbezoInspectionTemplateID
        {
            get { return _obbezoInspectionTemplateId; }
            set
            {
                if (_obbezoInspectionTemplateId == value)
                    return;
                _obbezoInspectionTemplateId = value;
            }
        }

        long _obbezoQuestionDefinitionId;
        [JsonProperty("qid")]
        public long ObbezoQuestionDefinitionID
        {
            get { return _obbezoQuestionDefinitionId; }
            set
            {
                if (_obbezoQuestionDefinitionId == value)
                    return;
                _obbezoQuestionDefinitionId = value;
            }
        }

        int _questionOrder;
        [JsonProperty("or")]
        public int QuestionOrder
        {
            get { return _questionOrder; }
            set
            {
                if (_questionOrder == value)
                    return;
                _questionOrder = value;
            }
        }

        int _answerType;
        /// <summary>
        /// Numeric answer kind, decoded by the flags below: 0 free text, 1 number, 2 date-time, 3
        /// time period, 4 selection, 5 yes/no, 7 photo, 8 file.
        /// </summary>
        [JsonProperty("at")]
        public int AnswerType
        {
            get { return _answerType; }
            set
            {
                if (_answerType == value)
                    return;
                _answerType = value;
            }
        }

        /// <summary>
        /// These flags hold no state and are recomputed from AnswerType on every read, so they
        /// follow changes to it; none is serialized.
        /// </summary>
        [JsonIgnore]
        public bool IsFreeText { get { return AnswerType == 0; } }
        [JsonIgnore]
        public bool IsNumber { get { return AnswerType == 1; } }
        [JsonIgnore]
        public bool IsDateTime { get { return AnswerType == 2; } }
        [JsonIgnore]
        public bool IsTimePeriod { get { return AnswerType == 3; } }
        /// <summary>
        /// Type 4 is split by IsSelectMany; for example, AnswerType 4 with IsSelectMany true gives
        /// IsSelection false and IsSelectionMany true, and any other type gives false for both.
        /// </summary>
        [JsonIgnore]
        public bool IsSelection { get { return AnswerType == 4 && !IsSelectMany; } }
        [JsonIgnore]
        public bool IsSelectionMany { get { return AnswerType == 4 && IsSelectMany; } }

        [JsonIgnore]
        public bool IsYesNo { get { return AnswerType == 5; } }
        [JsonIgnore]
        public bool IsPhoto { get { return AnswerType == 7; } }
        [JsonIgnore]
        public bool IsFile { get { return AnswerType == 8; } }

        string _questionText;
        [JsonProperty("tx")]
        public string QuestionText
        {
            get { return _questionText; }
            set
            {
                if (_questionText == value)
                    return;
                _questionText = value;
            }
        }

        bool _isMandatory;
        [JsonProperty("ma")]
        public bool IsMandatory
        {
            get { return _isMandatory; }
            set
            {
                if (_isMandatory == value)
                    return;
                _isMandatory = value;
            }
        }

        bool _isSelectMany;
        [JsonProperty("sm")]
        public bool IsSelectMany
        {
            get => _isSelectMany;
            set
            {
                if (_isSelectMany == value)
                    return;
                _isSelectMany = value;
            }
        }

        string _unit;
        [JsonProperty("un")]
        public string Unit
        {
            get { return _unit; }
            set
            {
                if (_unit == value)
                    return;
                _unit = value;
            }
        }

        bool _useLimits;
        /// <summary>
        /// UseLimits and the two limits below are plain values, and nothing in this class compares
        /// an answer against them.
        /// </summary>
        [JsonProperty("usl")]
        public bool UseLimits
        {
            get => _useLimits;
            set
            {
                if (_useLimits == value)
                    return;
                _useLimits = value;
            }
        }

        decimal _upperLimit;
        [JsonProperty("upl")]
        public decimal UpperLimit
        {
            get => _upperLimit;
            set
            {
                if (_upperLimit == value)
                    return;
                _upperLimit = value;
            }
        }

        decimal _lowerLimit;
        [JsonProperty("lol")]
        public decimal LowerLimit
        {
            get => _lowerLimit;
            set
            {
                if (_lowerLimit == value)
                    return;
                _lowerLimit = value;
            }
        }

        bool _useWarnings;
        /// <summary>
        /// The warning pair carries a limit and a message text for each side; as with the hard
        /// limits, nothing here checks an entered number against them.
        /// </summary>
        [JsonProperty("usw")]
        public bool UseWarnings
        {
            get => _useWarnings;
            set
            {
                if (_useWarnings == value)
                    return;
                _useWarnings = value;
            }
        }


        decimal _upperWarningLimit;
        [JsonProperty("upw")]
        public decimal UpperWarningLimit
        {
            get => _upperWarningLimit;
            set
            {
                if (_upperWarningLimit == value)
                    return;
                _upperWarningLimit = value;
            }
        }

        string _upperWarningText;
        [JsonProperty("upwt")]
        public string UpperWarningText
        {
            get => _upperWarningText;
            set
            {
                if (_upperWarningText == value)
                    return;
                _upperWarningText = value;
            }
        }

        decimal _lowerWarningLimit;
        [JsonProperty("low")]
        public decimal LowerWarningLimit
        {
            get => _lowerWarningLimit;
            set
            {
                if (_lowerWarningLimit == value)
                    return;
                _lowerWarningLimit = value;
            }
        }

        string _lowerWarningText;
        [JsonProperty("lowt")]
        public string LowerWarningText
        {
            get => _lowerWarningText;
            set
            {
                if (_lowerWarningText == value)
                    return;
                _lowerWarningText = value;
            }
        }

        List<string> _answerDefinitionList;
        /// <summary>
        /// Option texts for selection questions, sent under "adl".
        /// </summary>
        [JsonProperty("adl")]
        public List<string> AnswerDefinitionList
        {
            get => _answerDefinitionList;
            set
            {
                // The comparison goes through the getter and is reference equality on
                // List<string>, so a new list with the same items is still stored.
                if (AnswerDefinitionList == value)
                    return;
                _answerDefinitionList = value;
            }
        }

        string _answer;
        /// <summary>
        /// This is the only serialized textual answer; nothing in this class copies the typed
        /// answer properties below into it.
        /// </summary>
        [JsonProperty("ans")]
        public string Answer
        {
            get => _answer;
            set
            {
                if (_answer == value)
                    return;
                _answer = value;
            }
        }

        string _singleSelectAnswer;
        /// <summary>
        /// Not serialized, and kept apart from Answer; nothing in this class copies it into Answer.
        /// </summary>
        [JsonIgnore]
        public string SingleSelectAnswer
        {
            get => _singleSelectAnswer;
            set
            {
                if (_singleSelectAnswer == value)
                    return;
                _singleSelectAnswer = value;
            }
        }

        string _multiSelectAnswer;
        /// <summary>
        /// Like SingleSelectAnswer, this is a single string rather than a list, and it is never
        /// serialized.
        /// </summary>
        [JsonIgnore]
        public string MultiSelectAnswer
        {
            get => _multiSelectAnswer;
            set
            {
                if (_multiSelectAnswer == value)
                    return;
                _multiSelectAnswer = value;
            }
        }

        [JsonIgnore]
        DateTime _datetime = DateTime.Now;
        [JsonIgnore]
        public DateTime DateAnswer
        {
            get => _datetime;
            set
            {
                if (_datetime == value)
                    return;
                _datetime = value;
            }
        }

        /// <summary>
        /// Set directly or through TimePeriodAnswer; it defaults to zero.
        /// </summary>
        TimeSpan _timeAnswer;
        [JsonIgnore]
        public TimeSpan TimeAnswer
        {
            get => _timeAnswer;
            set
            {
                if (_timeAnswer == value)
                    return;
                _timeAnswer = value;
            }
        }

        /// <summary>
        /// Raised only by ImgSourcce, YesAnswer and NoAnswer, so subscribers get no notice of
        /// changes to any other property.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        [JsonIgnore]
        bool _yesAnswer;
        /// <summary>
        /// Setting this true forces NoAnswer false, while setting it false leaves NoAnswer alone.
        /// Both can therefore be false, which is also their state after construction.
        /// </summary>
        [JsonIgnore]
        public bool YesAnswer
        {
            get => _yesAnswer;
            set
            {
                if (_yesAnswer == value)
                    return;
                _yesAnswer = value;

                // not worry about No property being called multiple times, because it will exit at above line on second pass.
                // use answer var to allow back button ui switch back to answered state
                if (_yesAnswer)
                {
                    // Writes the backing field rather than NoAnswer, so the NoAnswer setter does
                    // not run and only its change is announced. YesAnswer raises nothing for
                    // itself, so a view bound to it is not told of its own change.
                    _noAnswer = !_yesAnswer;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(NoAnswer)));
                }
            }
        }

        [JsonIgnore]
        bool _noAnswer;
        /// <summary>
        /// Mirrors YesAnswer; for example, with Yes true, setting No true clears _yesAnswer and
        /// announces YesAnswer.
        /// </summary>
        [JsonIgnore]
        public bool NoAnswer
        {
            get => _noAnswer;
            set
            {
                if (_noAnswer == value)
                    return;
                _noAnswer = value;

                // no worry about YES property being called multiple times, because it will exit at above line on second pass.
                // use answer var to allow back button ui switch back to answered state
                if (_noAnswer)
                {
                    _yesAnswer = !_noAnswer;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(YesAnswer)));
                }
            }
        }

        [JsonIgnore]
        Xamarin.Forms.ImageSource _imgSource;
        /// <summary>
        /// The only property that announces its own change, so a bound image view refreshes when a
        /// new source is assigned.
        /// </summary>
        [JsonIgnore]
        public Xamarin.Forms.ImageSource ImgSourcce
        {
            get => _imgSource;
            set
            {
                if (Equals(_imgSource, value))
                    return;
                _imgSource = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ImgSourcce)));
            }
        }

        byte[] _image;
        /// <summary>
        /// Newtonsoft.Json writes a byte array as a base64 string.
        /// </summary>
        [JsonProperty("img")]
        public byte[] Image
        {
            get => _image;
            set
            {
                // Equals on arrays compares references, so assigning a new array with identical
                // bytes still replaces the field.
                if (Equals(Image, value))
                    return;
                _image = value;
            }
        }

        string _imageType;
        /// <summary>
        /// Sent alongside Image under "imgType"; it is not derived from the bytes.
        /// </summary>
        [JsonProperty("imgType")]
        public string ImageType
        {
            get => _imageType;
            set
            {
                if (_imageType == value)
                    return;
                _imageType = value;
            }
        }


        bool _viewImage;
        /// <summary>
        /// A view-only flag that is neither serialized nor announced.
        /// </summary>
        [JsonIgnore]
        public bool ViewImage
        {
            get => _viewImage;
            set
            {
                if (_viewImage == value)
                    return;
                _viewImage = value;
            }
        }


        [JsonIgnore]
        ObservableCollection<object> _timePeriodAnswer;
        [JsonIgnore]
        public ObservableCollection<object> TimePeriodAnswer
        {
            get => _timePeriodAnswer;
            set
            {
                // This is a reference comparison, and no collection events are observed.
                // Reassigning the same collection, or editing its items in place, does not rerun
                // the conversion below.
                if (Equals(TimePeriodAnswer, value))
                    return;
                _timePeriodAnswer = value;

                if (value != null)
                {
                    var o = value;
                    // Only exactly four items (days, hours, minutes, seconds), each a string
                    // holding an integer, update TimeAnswer; for example "1","2","30","0" gives
                    // one day 2:30:00. Any other count, or a failed parse, leaves TimeAnswer
                    // unchanged. A non-string item makes the cast throw InvalidCastException, a
                    // null item simply fails TryParse, and values too large for a TimeSpan make
                    // its constructor throw.
                    if (o.Count == 4)
                        if (int.TryParse((string)o[0], out int days))
                            if (int.TryParse((string)o[1], out int hours))
                                if (int.TryParse((string)o[2], out int mins))
                                    if (int.TryParse((string)o[3], out int secs))
                                        TimeAnswer = new TimeSpan(days, hours, mins, secs);
                }
            }
        }



        long _foreignID;
        /// <summary>
        /// ForeignID, ForeignType and ForeignReference travel with the question under "fid", "fty"
        /// and "frf", and this class only stores them.
        /// </summary>
        [JsonProperty("fid")]
        public long ForeignID
        {
            get => _foreignID;
            set
            {
                if (_foreignID == value)
                    return;
                _foreignID = value;
            }
        }

        string _foreignType;
        [JsonProperty("fty")]
        public string ForeignType
        {
            get => _foreignType;
            set
            {
                if (_foreignType == value)
                    return;
                _foreignType = value;
            }
        }

        string _foreignReference;
        [JsonProperty("frf")]
        public string ForeignReference
        {
            get => _foreignReference;
            set
            {
                if (_foreignReference == value)
                    return;
                _foreignReference = value;
            }
        }
    }



    
}
