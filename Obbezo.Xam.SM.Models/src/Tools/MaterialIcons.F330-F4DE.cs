using System;
using System.Linq.Expressions;

namespace Obbezo.Xam.SM.Models.Tools
{
    public partial class MaterialIcons
    {
        public string LedVariantOutline => "\uF330";
        public string Library => "\uF331";
        public string LibraryBooks => "\uF332";
        public string LibraryMusic => "\uF333";
        public string LibraryPlus => "\uF334";
        public string Lightbulb => "\uF335";
        public string LightbulbOutline => "\uF336";
        public string Link => "\uF337";
        public string LinkOff => "\uF338";
        public string LinkVariant => "\uF339";
        public string LinkVariantOff => "\uF33A";
        public string Linkedin => "\uF33B";
        public string LinkedinBox => "\uF33C";
        public string Linux => "\uF33D";
        /// <summary>
        /// Values climb by one per line in declaration order, so Lock at U+F33E follows Linux at
        /// U+F33D. Renaming a property leaves what it returns unchanged. Editing a literal silently
        /// points the name at a different glyph, and nothing in the code checks the pairing.
        /// </summary>
        public string Lock => "\uF33E";
        public string LockOpen => "\uF33F";
        public string LockOpenOutline => "\uF340";
        public string LockOutline => "\uF341";
        public string Login => "\uF342";
        public string Logout => "\uF343";
        public string Looks => "\uF344";
        public string Loupe => "\uF345";
        public string Lumx => "\uF346";
        public string Magnet => "\uF347";
        public string MagnetOn => "\uF348";
        public string Magnify => "\uF349";
        public string MagnifyMinus => "\uF34A";
        public string MagnifyPlus => "\uF34B";
        public string MailRu => "\uF34C";
        public string Map => "\uF34D";
        public string MapMarker => "\uF34E";
        public string MapMarkerCircle => "\uF34F";
        public string MapMarkerMultiple => "\uF350";
        public string MapMarkerOff => "\uF351";
        public string MapMarkerRadius => "\uF352";
        public string Margin => "\uF353";
        public string Markdown => "\uF354";
        public string MarkerCheck => "\uF355";
        /// <summary>
        /// GlassCocktail sits between MarkerCheck and MaterialUi by code point, not by alphabetical
        /// order. Callers look glyphs up by name, so moving this line would not change its value of
        /// U+F356. Keeping lines in code-point order is what lets a reader spot the skips further
        /// down.
        /// </summary>
        public string GlassCocktail => "\uF356";
        public string MaterialUi => "\uF357";
        public string MathCompass => "\uF358";
        public string Maxcdn => "\uF359";
        public string Medium => "\uF35A";
        public string Memory => "\uF35B";
        public string Menu => "\uF35C";
        public string MenuDown => "\uF35D";
        public string MenuLeft => "\uF35E";
        public string MenuRight => "\uF35F";
        public string MenuUp => "\uF360";
        /// <summary>
        /// The Message family runs unbroken from U+F361 to U+F36B. A variant cannot be found by
        /// adding an offset to Message, because the order follows the code points. MessageText is
        /// U+F369, eight above Message, while MessageReply is only six above.
        /// </summary>
        public string Message => "\uF361";
        public string MessageAlert => "\uF362";
        public string MessageDraw => "\uF363";
        public string MessageImage => "\uF364";
        public string MessageOutline => "\uF365";
        public string MessageProcessing => "\uF366";
        public string MessageReply => "\uF367";
        public string MessageReplyText => "\uF368";
        public string MessageText => "\uF369";
        public string MessageTextOutline => "\uF36A";
        public string MessageVideo => "\uF36B";
        public string Microphone => "\uF36C";
        public string MicrophoneOff => "\uF36D";
        public string MicrophoneOutline => "\uF36E";
        public string MicrophoneSettings => "\uF36F";
        public string MicrophoneVariant => "\uF370";
        public string MicrophoneVariantOff => "\uF371";
        public string Microsoft => "\uF372";
        public string Minecraft => "\uF373";
        public string Minus => "\uF374";
        public string MinusBox => "\uF375";
        public string MinusCircle => "\uF376";
        public string MinusCircleOutline => "\uF377";
        public string MinusNetwork => "\uF378";
        public string Monitor => "\uF379";
        public string MonitorMultiple => "\uF37A";
        public string More => "\uF37B";
        public string Motorbike => "\uF37C";
        public string Mouse => "\uF37D";
        public string MouseOff => "\uF37E";
        public string MouseVariant => "\uF37F";
        public string MouseVariantOff => "\uF380";
        public string Movie => "\uF381";
        public string Multiplication => "\uF382";
        public string MultiplicationBox => "\uF383";
        public string MusicBox => "\uF384";
        public string MusicBoxOutline => "\uF385";
        public string MusicCircle => "\uF386";
        /// <summary>
        /// MusicNote returns U+F387, but the next property returns U+F389, so no property in this
        /// range returns U+F388. Code that steps through glyphs by adding one to a char will reach
        /// a value with no name here.
        /// </summary>
        public string MusicNote => "\uF387";
        public string MusicNoteHalf => "\uF389";
        public string MusicNoteOff => "\uF38A";
        public string MusicNoteQuarter => "\uF38B";
        public string MusicNoteSixteenth => "\uF38C";
        public string MusicNoteWhole => "\uF38D";
        /// <summary>
        /// Because of the skip above, each value from here to Radioactive is one higher than
        /// counting lines from U+F330 would give. Nature is 93 lines below LedVariantOutline, and
        /// 0xF330 + 93 is 0xF38D, so with the extra one it returns U+F38E.
        /// </summary>
        public string Nature => "\uF38E";
        public string NaturePeople => "\uF38F";
        public string Navigation => "\uF390";
        public string Needle => "\uF391";
        /// <summary>
        /// SmokeDetector and Thermostat are placed by code point between Needle at U+F391 and
        /// NewBox at U+F394, not among names starting with S or T. Neighbouring lines therefore say
        /// nothing about related meaning.
        /// </summary>
        public string SmokeDetector => "\uF392";
        public string Thermostat => "\uF393";
        public string NewBox => "\uF394";
        public string Newspaper => "\uF395";
        public string Nfc => "\uF396";
        public string NfcTap => "\uF397";
        public string NfcVariant => "\uF398";
        public string Nodejs => "\uF399";
        public string Note => "\uF39A";
        public string NoteOutline => "\uF39B";
        public string NotePlus => "\uF39C";
        public string NotePlusOutline => "\uF39D";
        public string NoteText => "\uF39E";
        public string NotificationClearAll => "\uF39F";
        /// <summary>
        /// The digit properties that follow come in triples per digit: Box, BoxMultipleOutline,
        /// BoxOutline. Digit d's Box glyph is therefore U+F3A1 plus 3 times d. For d = 4 that is
        /// 0xF3A1 + 12 = 0xF3AD, which matches Numeric4Box. The matching BoxOutline is two above
        /// that, at U+F3AF.
        /// </summary>
        public string Numeric => "\uF3A0";
        public string Numeric0Box => "\uF3A1";
        public string Numeric0BoxMultipleOutline => "\uF3A2";
        public string Numeric0BoxOutline => "\uF3A3";
        public string Numeric1Box => "\uF3A4";
        public string Numeric1BoxMultipleOutline => "\uF3A5";
        public string Numeric1BoxOutline => "\uF3A6";
        public string Numeric2Box => "\uF3A7";
        public string Numeric2BoxMultipleOutline => "\uF3A8";
        public string Numeric2BoxOutline => "\uF3A9";
        public string Numeric3Box => "\uF3AA";
        public string Numeric3BoxMultipleOutline => "\uF3AB";
        public string Numeric3BoxOutline => "\uF3AC";
        public string Numeric4Box => "\uF3AD";
        public string Numeric4BoxMultipleOutline => "\uF3AE";
        public string Numeric4BoxOutline => "\uF3AF";
        public string Numeric5Box => "\uF3B0";
        public string Numeric5BoxMultipleOutline => "\uF3B1";
        public string Numeric5BoxOutline => "\uF3B2";
        public string Numeric6Box => "\uF3B3";
        public string Numeric6BoxMultipleOutline => "\uF3B4";
        public string Numeric6BoxOutline => "\uF3B5";
        public string Numeric7Box => "\uF3B6";
        public string Numeric7BoxMultipleOutline => "\uF3B7";
        public string Numeric7BoxOutline => "\uF3B8";
        public string Numeric8Box => "\uF3B9";
        public string Numeric8BoxMultipleOutline => "\uF3BA";
        public string Numeric8BoxOutline => "\uF3BB";
        public string Numeric9Box => "\uF3BC";
        public string Numeric9BoxMultipleOutline => "\uF3BD";
        public string Numeric9BoxOutline => "\uF3BE";
        /// <summary>
        /// Numeric9PlusBox continues the triple pattern as if it were digit 10. 0xF3A1 + 30 gives
        /// U+F3BF, and its two outline forms follow at U+F3C0 and U+F3C1. The pattern stops here:
        /// Nutrition comes next at U+F3C2.
        /// </summary>
        public string Numeric9PlusBox => "\uF3BF";
        public string Numeric9PlusBoxMultipleOutline => "\uF3C0";
        public string Numeric9PlusBoxOutline => "\uF3C1";
        public string Nutrition => "\uF3C2";
        public string Octagon => "\uF3C3";
        public string OctagonOutline => "\uF3C4";
        public string Odnoklassniki => "\uF3C5";
        public string Office => "\uF3C6";
        public string Oil => "\uF3C7";
        public string OilTemperature => "\uF3C8";
        public string Omega => "\uF3C9";
        public string Onedrive => "\uF3CA";
        public string OpenInApp => "\uF3CB";
        public string OpenInNew => "\uF3CC";
        public string Openid => "\uF3CD";
        public string Opera => "\uF3CE";
        public string Ornament => "\uF3CF";
        public string OrnamentVariant => "\uF3D0";
        /// <summary>
        /// InboxArrowUp is another name placed by code point. It returns U+F3D1, between
        /// OrnamentVariant at U+F3D0 and Owl at U+F3D2.
        /// </summary>
        public string InboxArrowUp => "\uF3D1";
        public string Owl => "\uF3D2";
        public string Package => "\uF3D3";
        public string PackageDown => "\uF3D4";
        public string PackageUp => "\uF3D5";
        public string PackageVariant => "\uF3D6";
        public string PackageVariantClosed => "\uF3D7";
        public string Palette => "\uF3D8";
        public string PaletteAdvanced => "\uF3D9";
        public string Panda => "\uF3DA";
        public string Pandora => "\uF3DB";
        public string Panorama => "\uF3DC";
        public string PanoramaFisheye => "\uF3DD";
        public string PanoramaHorizontal => "\uF3DE";
        public string PanoramaVertical => "\uF3DF";
        public string PanoramaWideAngle => "\uF3E0";
        public string PaperCutVertical => "\uF3E1";
        public string Paperclip => "\uF3E2";
        public string Parking => "\uF3E3";
        public string Pause => "\uF3E4";
        public string PauseCircle => "\uF3E5";
        public string PauseCircleOutline => "\uF3E6";
        public string PauseOctagon => "\uF3E7";
        public string PauseOctagonOutline => "\uF3E8";
        public string Paw => "\uF3E9";
        public string Pen => "\uF3EA";
        public string Pencil => "\uF3EB";
        public string PencilBox => "\uF3EC";
        public string PencilBoxOutline => "\uF3ED";
        public string PencilLock => "\uF3EE";
        public string PencilOff => "\uF3EF";
        public string Percent => "\uF3F0";
        public string Pharmacy => "\uF3F1";
        public string Phone => "\uF3F2";
        public string PhoneBluetooth => "\uF3F3";
        public string PhoneForward => "\uF3F4";
        public string PhoneHangup => "\uF3F5";
        public string PhoneInTalk => "\uF3F6";
        public string PhoneIncoming => "\uF3F7";
        public string PhoneLock => "\uF3F8";
        public string PhoneLog => "\uF3F9";
        public string PhoneMissed => "\uF3FA";
        public string PhoneOutgoing => "\uF3FB";
        public string PhonePaused => "\uF3FC";
        public string PhoneSettings => "\uF3FD";
        public string PhoneVoip => "\uF3FE";
        /// <summary>
        /// Pi returns U+F3FF and PiBox U+F400. Here the low byte wraps from FF to 00 and the high
        /// byte goes from F3 to F4. This is still an increase of exactly one, and both strings
        /// still hold a single code unit.
        /// </summary>
        public string Pi => "\uF3FF";
        public string PiBox => "\uF400";
        public string Pig => "\uF401";
        public string Pill => "\uF402";
        public string Pin => "\uF403";
        public string PinOff => "\uF404";
        public string PineTree => "\uF405";
        public string PineTreeBox => "\uF406";
        public string Pinterest => "\uF407";
        public string PinterestBox => "\uF408";
        public string Pizza => "\uF409";
        /// <summary>
        /// Reading Play twice returns equal strings. C# string literals are interned, so both reads
        /// also yield the same instance, and ReferenceEquals on them is true within this assembly.
        /// </summary>
        public string Play => "\uF40A";
        public string PlayBoxOutline => "\uF40B";
        public string PlayCircle => "\uF40C";
        public string PlayCircleOutline => "\uF40D";
        public string PlayPause => "\uF40E";
        public string PlayProtectedContent => "\uF40F";
        public string PlaylistMinus => "\uF410";
        public string PlaylistPlay => "\uF411";
        public string PlaylistPlus => "\uF412";
        public string PlaylistRemove => "\uF413";
        public string Playstation => "\uF414";
        public string Plus => "\uF415";
        public string PlusBox => "\uF416";
        public string PlusCircle => "\uF417";
        public string PlusCircleMultipleOutline => "\uF418";
        public string PlusCircleOutline => "\uF419";
        public string PlusNetwork => "\uF41A";
        public string PlusOne => "\uF41B";
        public string Pocket => "\uF41C";
        public string Pokeball => "\uF41D";
        public string Polaroid => "\uF41E";
        public string Poll => "\uF41F";
        public string PollBox => "\uF420";
        public string Polymer => "\uF421";
        public string Popcorn => "\uF422";
        public string Pound => "\uF423";
        public string PoundBox => "\uF424";
        /// <summary>
        /// Each line returns a different code point and the values only increase down the file, so
        /// no two properties here return equal strings. Comparing Power with PowerSettings using ==
        /// is an ordinal check on one character: U+F425 against U+F426.
        /// </summary>
        public string Power => "\uF425";
        public string PowerSettings => "\uF426";
        public string PowerSocket => "\uF427";
        public string Presentation => "\uF428";
        public string PresentationPlay => "\uF429";
        public string Printer => "\uF42A";
        public string Printer3d => "\uF42B";
        public string PrinterAlert => "\uF42C";
        public string ProfessionalHexagon => "\uF42D";
        public string Projector => "\uF42E";
        public string ProjectorScreen => "\uF42F";
        public string Pulse => "\uF430";
        public string Puzzle => "\uF431";
        public string Qrcode => "\uF432";
        public string QrcodeScan => "\uF433";
        public string Quadcopter => "\uF434";
        public string QualityHigh => "\uF435";
        public string Quicktime => "\uF436";
        public string Radar => "\uF437";
        public string Radiator => "\uF438";
        public string Radio => "\uF439";
        public string RadioHandheld => "\uF43A";
        public string RadioTower => "\uF43B";
        /// <summary>
        /// Radioactive returns U+F43C, and the next property jumps to U+F43E. This second skip
        /// means no property here returns U+F43D.
        /// </summary>
        public string Radioactive => "\uF43C";
        /// <summary>
        /// From here to the end, each value is two above what counting lines from U+F330 would
        /// give. RadioboxMarked is 268 lines below LedVariantOutline: 0xF330 + 268 is 0xF43C, plus
        /// two is U+F43E.
        /// </summary>
        public string RadioboxMarked => "\uF43E";
        public string RaspberryPi => "\uF43F";
        public string RayEnd => "\uF440";
        public string RayEndArrow => "\uF441";
        public string RayStart => "\uF442";
        public string RayStartArrow => "\uF443";
        public string RayStartEnd => "\uF444";
        public string RayVertex => "\uF445";
        /// <summary>
        /// Lastpass at U+F446 and YoutubeTv at U+F448 are placed by code point among the R names,
        /// with Read between them at U+F447. Any name-based sorting of these members would break
        /// the code-point order the file keeps.
        /// </summary>
        public string Lastpass => "\uF446";
        public string Read => "\uF447";
        public string YoutubeTv => "\uF448";
        public string Receipt => "\uF449";
        public string Record => "\uF44A";
        public string RecordRec => "\uF44B";
        public string Recycle => "\uF44C";
        public string Reddit => "\uF44D";
        public string Redo => "\uF44E";
        public string RedoVariant => "\uF44F";
        public string Refresh => "\uF450";
        public string Regex => "\uF451";
        public string RelativeScale => "\uF452";
        public string Reload => "\uF453";
        public string Remote => "\uF454";
        public string RenameBox => "\uF455";
        /// <summary>
        /// Repeat, RepeatOff and RepeatOnce sit at U+F456, U+F457 and U+F458. A toggle that cycles
        /// them can compare against these properties, since the three values differ.
        /// </summary>
        public string Repeat => "\uF456";
        public string RepeatOff => "\uF457";
        public string RepeatOnce => "\uF458";
        public string Replay => "\uF459";
        public string Reply => "\uF45A";
        public string ReplyAll => "\uF45B";
        public string Reproduction => "\uF45C";
        public string ResizeBottomRight => "\uF45D";
        public string Responsive => "\uF45E";
        public string Rewind => "\uF45F";
        public string Ribbon => "\uF460";
        public string Road => "\uF461";
        public string RoadVariant => "\uF462";
        public string Rocket => "\uF463";
        public string Rotate3dVariant => "\uF464";
        public string RotateLeft => "\uF465";
        public string RotateLeftVariant => "\uF466";
        public string RotateRight => "\uF467";
        public string RotateRightVariant => "\uF468";
        public string RouterWireless => "\uF469";
        public string Routes => "\uF46A";
        public string Rss => "\uF46B";
        public string RssBox => "\uF46C";
        public string Ruler => "\uF46D";
        public string RunFast => "\uF46E";
        public string Sale => "\uF46F";
        public string Satellite => "\uF470";
        public string SatelliteVariant => "\uF471";
        public string Scale => "\uF472";
        public string ScaleBathroom => "\uF473";
        public string School => "\uF474";
        public string ScreenRotation => "\uF475";
        public string ScreenRotationLock => "\uF476";
        public string Screwdriver => "\uF477";
        public string ScriptOutline => "\uF478";
        /// <summary>
        /// Sd is used as written. Its value U+F479 is fixed by position, one above ScriptOutline at
        /// U+F478.
        /// </summary>
        public string Sd => "\uF479";
        public string Seal => "\uF47A";
        public string SeatFlat => "\uF47B";
        public string SeatFlatAngled => "\uF47C";
        public string SeatIndividualSuite => "\uF47D";
        public string SeatLegroomExtra => "\uF47E";
        public string SeatLegroomNormal => "\uF47F";
        public string SeatLegroomReduced => "\uF480";
        public string SeatReclineExtra => "\uF481";
        public string SeatReclineNormal => "\uF482";
        public string Security => "\uF483";
        public string SecurityNetwork => "\uF484";
        public string Select => "\uF485";
        public string SelectAll => "\uF486";
        public string SelectInverse => "\uF487";
        public string SelectOff => "\uF488";
        public string Selection => "\uF489";
        public string Send => "\uF48A";
        public string Server => "\uF48B";
        public string ServerMinus => "\uF48C";
        public string ServerNetwork => "\uF48D";
        public string ServerNetworkOff => "\uF48E";
        public string ServerOff => "\uF48F";
        public string ServerPlus => "\uF490";
        public string ServerRemove => "\uF491";
        public string ServerSecurity => "\uF492";
        public string Settings => "\uF493";
        public string SettingsBox => "\uF494";
        public string ShapePlus => "\uF495";
        public string Share => "\uF496";
        public string ShareVariant => "\uF497";
        public string Shield => "\uF498";
        public string ShieldOutline => "\uF499";
        public string Shopping => "\uF49A";
        public string ShoppingMusic => "\uF49B";
        public string Shredder => "\uF49C";
        public string Shuffle => "\uF49D";
        public string ShuffleDisabled => "\uF49E";
        public string ShuffleVariant => "\uF49F";
        public string Sigma => "\uF4A0";
        public string SignCaution => "\uF4A1";
        public string Signal => "\uF4A2";
        public string Silverware => "\uF4A3";
        public string SilverwareFork => "\uF4A4";
        public string SilverwareSpoon => "\uF4A5";
        public string SilverwareVariant => "\uF4A6";
        public string Sim => "\uF4A7";
        public string SimAlert => "\uF4A8";
        public string SimOff => "\uF4A9";
        public string Sitemap => "\uF4AA";
        /// <summary>
        /// The four Skip glyphs run from U+F4AB to U+F4AE in the order Backward, Forward, Next,
        /// Previous. Paired meanings are therefore not adjacent: SkipNext is one above SkipForward,
        /// but two above SkipBackward.
        /// </summary>
        public string SkipBackward => "\uF4AB";
        public string SkipForward => "\uF4AC";
        public string SkipNext => "\uF4AD";
        public string SkipPrevious => "\uF4AE";
        public string Skype => "\uF4AF";
        public string SkypeBusiness => "\uF4B0";
        public string Slack => "\uF4B1";
        public string Sleep => "\uF4B2";
        public string SleepOff => "\uF4B3";
        public string Smoking => "\uF4B4";
        public string SmokingOff => "\uF4B5";
        public string Snapchat => "\uF4B6";
        public string Snowman => "\uF4B7";
        public string Soccer => "\uF4B8";
        public string Sofa => "\uF4B9";
        public string Sort => "\uF4BA";
        public string SortAlphabetical => "\uF4BB";
        public string SortAscending => "\uF4BC";
        public string SortDescending => "\uF4BD";
        public string SortNumeric => "\uF4BE";
        public string SortVariant => "\uF4BF";
        public string Soundcloud => "\uF4C0";
        public string SourceFork => "\uF4C1";
        public string SourcePull => "\uF4C2";
        public string Speaker => "\uF4C3";
        public string SpeakerOff => "\uF4C4";
        public string Speedometer => "\uF4C5";
        public string Spellcheck => "\uF4C6";
        public string Spotify => "\uF4C7";
        public string Spotlight => "\uF4C8";
        public string SpotlightBeam => "\uF4C9";
        public string SquareInc => "\uF4CA";
        public string SquareIncCash => "\uF4CB";
        public string StackOverflow => "\uF4CC";
        public string Stairs => "\uF4CD";
        /// <summary>
        /// Related names need not sit at fixed offsets. StarHalf is two above Star and StarOutline
        /// four above, while StepBackward2 follows StepBackward directly. So read the property
        /// rather than computing a glyph from a name suffix.
        /// </summary>
        public string Star => "\uF4CE";
        public string StarCircle => "\uF4CF";
        public string StarHalf => "\uF4D0";
        public string StarOff => "\uF4D1";
        public string StarOutline => "\uF4D2";
        public string Steam => "\uF4D3";
        public string Steering => "\uF4D4";
        public string StepBackward => "\uF4D5";
        public string StepBackward2 => "\uF4D6";
        public string StepForward => "\uF4D7";
        public string StepForward2 => "\uF4D8";
        public string Stethoscope => "\uF4D9";
        public string Stocking => "\uF4DA";
        public string Stop => "\uF4DB";
        public string Store => "\uF4DC";
        public string Store24Hour => "\uF4DD";
        /// <summary>
        /// Stove returns U+F4DE, the highest value in this declaration. With the two skips, U+F330
        /// to U+F4DE spans 431 code points, of which 429 have a property here.
        /// </summary>
        public string Stove => "\uF4DE";
    }
}
