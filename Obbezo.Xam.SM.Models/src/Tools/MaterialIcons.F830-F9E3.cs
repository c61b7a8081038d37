namespace Obbezo.Xam.SM.Models.Tools
{
    public partial class MaterialIcons
    {



        public string Shape => "\uF830";
        /// <summary>
        /// There is no setter and no backing field: the getter just returns its literal. The value
        /// cannot change at run time, so a data binding to it needs no change notification to stay
        /// correct.
        /// </summary>
        public string ShapeOutline => "\uF831";
        public string ShipWheel => "\uF832";
        public string SoccerField => "\uF833";
        /// <summary>
        /// Within an unbroken stretch the code follows from position: TableColumn is the fifth
        /// entry, so 0xF830 + 4 = 0xF834, which is what its escape holds. The stretch breaks
        /// wherever a code is skipped, so check this arithmetic against the escape itself.
        /// </summary>
        public string TableColumn => "\uF834";
        public string TableOfContents => "\uF835";
        public string TableRow => "\uF836";
        public string TableSettings => "\uF837";
        public string TelevisionBox => "\uF838";
        public string TelevisionClassicOff => "\uF839";
        public string TelevisionOff => "\uF83A";
        public string Towing => "\uF83B";
        public string UploadMultiple => "\uF83C";
        public string Video4kBox => "\uF83D";
        public string VideoInputAntenna => "\uF83E";
        public string VideoInputComponent => "\uF83F";
        public string VideoInputHdmi => "\uF840";
        public string VideoInputSvideo => "\uF841";
        public string ViewDashboardVariant => "\uF842";
        public string Vuejs => "\uF843";
        public string Xamarin => "\uF844";
        public string XamarinOutline => "\uF845";
        public string YoutubeCreatorStudio => "\uF846";
        public string YoutubeGaming => "\uF847";
        /// <summary>
        /// The order is by code point, not by name: AccountGroup follows YoutubeGaming because
        /// U+F848 follows U+F847. Finding a name by alphabetical position does not work in this
        /// list.
        /// </summary>
        public string AccountGroup => "\uF848";
        public string Accusoft => "\uF849";
        public string Airport => "\uF84A";
        public string ArrowCollapseHorizontal => "\uF84B";
        public string ArrowCollapseVertical => "\uF84C";
        public string ArrowExpandHorizontal => "\uF84D";
        public string ArrowExpandVertical => "\uF84E";
        public string AugmentedReality => "\uF84F";
        public string Badminton => "\uF850";
        public string Baseball => "\uF851";
        public string BaseballBat => "\uF852";
        public string BottleWine => "\uF853";
        public string CheckOutline => "\uF854";
        public string CheckboxIntermediate => "\uF855";
        public string ChessKing => "\uF856";
        public string ChessKnight => "\uF857";
        public string ChessPawn => "\uF858";
        public string ChessQueen => "\uF859";
        public string ChessRook => "\uF85A";
        public string ChessBishop => "\uF85B";
        public string ClipboardPulse => "\uF85C";
        public string ClipboardPulseOutline => "\uF85D";
        public string CommentMultiple => "\uF85E";
        public string CommentTextMultiple => "\uF85F";
        /// <summary>
        /// Because the class is partial, all its parts are merged into one type. A property name
        /// here must not also be declared in another part, or the build fails with a duplicate
        /// member error.
        /// </summary>
        public string CommentTextMultipleOutline => "\uF860";
        public string Crane => "\uF861";
        public string Curling => "\uF862";
        public string CurrencyBdt => "\uF863";
        public string CurrencyKzt => "\uF864";
        public string DatabaseSearch => "\uF865";
        public string DiceD12 => "\uF866";
        public string Docker => "\uF867";
        public string DoorbellVideo => "\uF868";
        public string Ethereum => "\uF869";
        public string EyePlus => "\uF86A";
        public string EyePlusOutline => "\uF86B";
        public string EyeSettings => "\uF86C";
        public string EyeSettingsOutline => "\uF86D";
        public string FileQuestion => "\uF86E";
        public string FolderNetwork => "\uF86F";
        public string FunctionVariant => "\uF870";
        public string GarageAlert => "\uF871";
        /// <summary>
        /// The gauge entries hold consecutive codes U+F872, U+F873 and U+F874 in the order Empty,
        /// Full, Low, so neighbouring codes say nothing about how the names relate to each other.
        /// </summary>
        public string GaugeEmpty => "\uF872";
        public string GaugeFull => "\uF873";
        public string GaugeLow => "\uF874";
        public string GlassWine => "\uF875";
        public string Graphql => "\uF876";
        public string HighDefinitionBox => "\uF877";
        public string HockeyPuck => "\uF878";
        public string HockeySticks => "\uF879";
        public string HomeAlert => "\uF87A";
        public string ImagePlus => "\uF87B";
        public string Jquery => "\uF87C";
        public string Lifebuoy => "\uF87D";
        public string MixedReality => "\uF87E";
        public string Nativescript => "\uF87F";
        public string Onepassword => "\uF880";
        public string Patreon => "\uF881";
        public string Paypal => "\uF882";
        public string Peace => "\uF883";
        public string PhoneRotateLandscape => "\uF884";
        public string PhoneRotatePortrait => "\uF885";
        public string Pier => "\uF886";
        public string PierCrane => "\uF887";
        public string PipeLeak => "\uF888";
        public string Piston => "\uF889";
        public string PlayNetwork => "\uF88A";
        public string Reminder => "\uF88B";
        public string RoomService => "\uF88C";
        public string Salesforce => "\uF88D";
        public string ShieldAccount => "\uF88E";
        public string Teach => "\uF88F";
        public string ThermostatBox => "\uF890";
        public string Tractor => "\uF891";
        public string VectorEllipse => "\uF892";
        public string VirtualReality => "\uF893";
        public string WatchExportVariant => "\uF894";
        public string WatchImportVariant => "\uF895";
        public string WatchVariant => "\uF896";
        public string WeatherHurricane => "\uF897";
        public string AccountHeart => "\uF898";
        public string Alien => "\uF899";
        public string Anvil => "\uF89A";
        /// <summary>
        /// Here the run skips one code: BatteryCharging10 is U+F89B and the next entry is U+F89D,
        /// so no member of this part returns U+F89C. It is the 108th entry, and 0xF830 + 107 =
        /// 0xF89B; from the next line on, each code is one more than its index from Shape suggests.
        /// </summary>
        public string BatteryCharging10 => "\uF89B";
        public string BatteryCharging70 => "\uF89D";
        public string BatteryChargingOutline => "\uF89E";
        public string BedEmpty => "\uF89F";
        public string BorderAllVariant => "\uF8A0";
        public string BorderBottomVariant => "\uF8A1";
        public string BorderLeftVariant => "\uF8A2";
        public string BorderNoneVariant => "\uF8A3";
        public string BorderRightVariant => "\uF8A4";
        public string BorderTopVariant => "\uF8A5";
        public string CalendarEdit => "\uF8A6";
        public string ClipboardCheckOutline => "\uF8A7";
        public string ConsoleNetwork => "\uF8A8";
        public string FileCompare => "\uF8A9";
        public string FireTruck => "\uF8AA";
        public string FolderKey => "\uF8AB";
        public string FolderKeyNetwork => "\uF8AC";
        public string Gpu => "\uF8AD";
        public string HomeCurrencyUsd => "\uF8AE";
        public string InboxMultiple => "\uF8AF";
        public string LanguageLua => "\uF8B0";
        public string LockSmart => "\uF8B1";
        public string MicrophoneMinus => "\uF8B2";
        public string MicrophonePlus => "\uF8B3";
        public string PaletteSwatch => "\uF8B4";
        public string PeriodicTable => "\uF8B5";
        public string Pickaxe => "\uF8B6";
        public string QrcodeEdit => "\uF8B7";
        public string RemoteDesktop => "\uF8B8";
        public string Sausage => "\uF8B9";
        public string SettingsOutline => "\uF8BA";
        /// <summary>
        /// SignalCellular1, 2 and 3 take U+F8BB, U+F8BC and U+F8BD, so within this group the number
        /// in the name and the last hex digit rise together, one step each.
        /// </summary>
        public string SignalCellular1 => "\uF8BB";
        public string SignalCellular2 => "\uF8BC";
        public string SignalCellular3 => "\uF8BD";
        public string SignalCellularOutline => "\uF8BE";
        public string Ssh => "\uF8BF";
        public string SwapHorizontalVariant => "\uF8C0";
        public string SwapVerticalVariant => "\uF8C1";
        public string Tooth => "\uF8C2";
        public string TrainVariant => "\uF8C3";
        public string AccountMultipleCheck => "\uF8C4";
        public string AmazonAlexa => "\uF8C5";
        public string Arch => "\uF8C6";
        public string Axe => "\uF8C7";
        public string BullseyeArrow => "\uF8C8";
        public string BusClock => "\uF8C9";
        public string CameraAccount => "\uF8CA";
        public string CameraImage => "\uF8CB";
        public string CarLimousine => "\uF8CC";
        public string CardsClub => "\uF8CD";
        public string CardsDiamond => "\uF8CE";
        /// <summary>
        /// A second skip: CardsDiamond is U+F8CE and CardsSpade is U+F8D0, so U+F8CF is not
        /// returned here. CardsSpade is index 158 from Shape, and 0xF830 + 158 = 0xF8CE, plus two
        /// for the skips gives 0xF8D0; the same plus-two offset holds through the rest of the
        /// escaped entries.
        /// </summary>
        public string CardsSpade => "\uF8D0";
        public string CellphoneText => "\uF8D1";
        public string CellphoneMessage => "\uF8D2";
        public string ChartMultiline => "\uF8D3";
        public string CircleEditOutline => "\uF8D4";
        public string Cogs => "\uF8D5";
        public string CreditCardSettings => "\uF8D6";
        public string DeathStar => "\uF8D7";
        public string DeathStarVariant => "\uF8D8";
        public string Debian => "\uF8D9";
        public string Fedora => "\uF8DA";
        public string FileUndo => "\uF8DB";
        public string FloorLamp => "\uF8DC";
        public string FolderEdit => "\uF8DD";
        public string FormatColumns => "\uF8DE";
        public string Freebsd => "\uF8DF";
        public string GateAnd => "\uF8E0";
        public string GateNand => "\uF8E1";
        public string GateNor => "\uF8E2";
        public string GateNot => "\uF8E3";
        public string GateOr => "\uF8E4";
        public string GateXnor => "\uF8E5";
        public string GateXor => "\uF8E6";
        public string Gentoo => "\uF8E7";
        public string GlobeModel => "\uF8E8";
        public string Hammer => "\uF8E9";
        public string HomeLock => "\uF8EA";
        public string HomeLockOpen => "\uF8EB";
        public string LinuxMint => "\uF8EC";
        public string LockAlert => "\uF8ED";
        public string LockQuestion => "\uF8EE";
        public string MapMarkerDistance => "\uF8EF";
        public string Midi => "\uF8F0";
        public string MidiPort => "\uF8F1";
        public string Nas => "\uF8F2";
        /// <summary>
        /// The NetworkStrength entries alternate plain and Alert forms on consecutive codes. Level
        /// 1 is U+F8F3 and its Alert form U+F8F4, up to level 4 at U+F8F9 and U+F8FA, so each Alert
        /// code is its plain code plus one.
        /// </summary>
        public string NetworkStrength1 => "\uF8F3";
        public string NetworkStrength1Alert => "\uF8F4";
        public string NetworkStrength2 => "\uF8F5";
        public string NetworkStrength2Alert => "\uF8F6";
        public string NetworkStrength3 => "\uF8F7";
        public string NetworkStrength3Alert => "\uF8F8";
        public string NetworkStrength4 => "\uF8F9";
        public string NetworkStrength4Alert => "\uF8FA";
        public string NetworkStrengthOff => "\uF8FB";
        public string NetworkStrengthOffOutline => "\uF8FC";
        public string NetworkStrengthOutline => "\uF8FD";
        public string PlaySpeed => "\uF8FE";
        /// <summary>
        /// U+F8FF is the last code of the Basic Multilingual Plane Private Use Area, which spans
        /// U+E000 to U+F8FF, and this is the last entry written as an escape.
        /// </summary>
        public string PlaylistEdit => "\uF8FF";
        /// <summary>
        /// From here on each value is written as a literal character instead of an escape, so its
        /// code lives only in the bytes of the source file. The compiler must read the file in the
        /// encoding it was saved in, or these values change while the escaped ones above stay the
        /// same.
        /// </summary>
        public string PowerCycle => "豈";
        public string PowerOff => "更";
        public string PowerOn => "車";
        public string PowerSleep => "賈";
        public string PowerSocketAu => "滑";
        public string PowerStandby => "串";
        public string Rabbit => "句";
        public string RobotVacuumVariant => "龜";
        public string SatelliteUplink => "龜";
        public string ScannerOff => "契";
        public string Slackware => "金";
        public string SquareEditOutline => "喇";
        public string SteamBox => "奈";
        public string SteeringOff => "懶";
        public string TableSearch => "癩";
        public string TagMinus => "羅";
        public string TestTubeEmpty => "蘿";
        public string TestTubeOff => "螺";
        public string TicketOutline => "裸";
        public string TrackLight => "邏";
        public string Transition => "樂";
        public string TransitionMasked => "洛";
        public string TumbleDryer => "烙";
        public string TumblrBox => "珞";
        public string VideoAccount => "落";
        public string VideoImage => "酪";
        public string VideoStabilization => "駱";
        public string WallSconce => "亂";
        public string WallSconceFlat => "卵";
        public string WallSconceVariant => "欄";
        /// <summary>
        /// An editor shows a literal entry as a glyph rather than a code, so look-alike characters
        /// cannot be told apart by eye. Reading ((int)WifiStrength1[0]).ToString("X4") at run time
        /// gives the code of its first char.
        /// </summary>
        public string WifiStrength1 => "爛";
        public string WifiStrength1Alert => "蘭";
        public string WifiStrength1Lock => "鸞";
        public string WifiStrength2 => "嵐";
        public string WifiStrength2Alert => "濫";
        public string WifiStrength2Lock => "藍";
        public string WifiStrength3 => "襤";
        public string WifiStrength3Alert => "拉";
        public string WifiStrength3Lock => "臘";
        public string WifiStrength4 => "蠟";
        public string WifiStrength4Alert => "廊";
        public string WifiStrength4Lock => "朗";
        public string WifiStrengthAlertOutline => "浪";
        public string WifiStrengthLockOutline => "狼";
        public string WifiStrengthOff => "郎";
        public string WifiStrengthOffOutline => "來";
        public string WifiStrengthOutline => "冷";
        /// <summary>
        /// Reading any of these properties is a direct return of a constant, cheap enough to call
        /// inside loops or per-item templates. It needs no locking when several threads read it,
        /// since nothing is ever written.
        /// </summary>
        public string PinOffOutline => "勞";
        public string PinOutline => "擄";
        public string ShareOutline => "櫓";
        public string TrackpadLock => "爐";
        public string AccountBoxMultiple => "盧";
        public string AccountSearchOutline => "老";
        public string Adobe => "蘆";
        public string AngleAcute => "虜";
        public string AngleObtuse => "路";
        public string AngleRight => "露";
        public string AnimationPlay => "魯";
        public string ArrowSplitHorizontal => "鷺";
        public string ArrowSplitVertical => "碌";
        public string AudioVideo => "祿";
        public string Battery10Bluetooth => "綠";
        public string Battery20Bluetooth => "菉";
        public string Battery30Bluetooth => "錄";
        public string Battery40Bluetooth => "鹿";
        public string Battery50Bluetooth => "論";
        public string Battery60Bluetooth => "壟";
        public string Battery70Bluetooth => "弄";
        public string Battery80Bluetooth => "籠";
        public string Battery90Bluetooth => "聾";
        public string BatteryAlertBluetooth => "牢";
        public string BatteryBluetooth => "磊";
        public string BatteryBluetoothVariant => "賂";
        public string BatteryUnknownBluetooth => "雷";
        public string Buddhism => "壘";
        public string CalendarSearch => "屢";
        public string CellphoneErase => "樓";
        public string CellphoneKey => "淚";
        public string CellphoneLock => "漏";
        public string CellphoneOff => "累";
        public string CellphoneSettingsVariant => "縷";
        public string CellphoneSound => "陋";
        public string Christianity => "勒";
        public string Clock => "肋";
        public string ClockAlert => "凜";
        public string CloudSearch => "凌";
        public string CloudSearchOutline => "稜";
        public string Cordova => "綾";
        public string Cryengine => "菱";
        public string Cupcake => "陵";
        public string CurrentAc => "讀";
        public string CurrentDc => "拏";
        /// <summary>
        /// To test which icon a string holds, compare with == or string.Equals, which compare
        /// content char by char. Reference equality matches literals only because the runtime
        /// interns them, and it fails for an equal string built at run time.
        /// </summary>
        public string DatabaseImport => "樂";
        public string DatabaseExport => "諾";
        public string DeskLamp => "丹";
        public string DiscPlayer => "寧";
        public string EmailSearch => "怒";
        public string EmailSearchOutline => "率";
        public string Exponent => "異";
        public string ExponentBox => "北";
        public string FileDownload => "磻";
        public string FileDownloadOutline => "便";
        public string Firebase => "復";
        public string FolderSearch => "不";
        public string FolderSearchOutline => "泌";
        public string FormatListCheckbox => "數";
        public string Fountain => "索";
        public string GoogleFit => "參";
        public string GreaterThan => "塞";
        public string GreaterThanOrEqual => "省";
        public string HardHat => "葉";
        public string HeadphonesBluetooth => "說";
        public string HeartCircle => "殺";
        public string HeartCircleOutline => "辰";
        public string Hinduism => "沈";
        public string HomeMinus => "拾";
        public string HomePlus => "若";
        public string ImageOutline => "掠";
        public string ImageSearch => "略";
        public string ImageSearchOutline => "亮";
        /// <summary>
        /// Concatenating two values, for example Islam + Judaism, gives a string that shows two
        /// glyphs side by side in a font that draws both. The properties themselves carry no
        /// spacing or formatting.
        /// </summary>
        public string Islam => "兩";
        public string Judaism => "凉";
        public string KeyboardOutline => "梁";
        public string LessThan => "糧";
        public string LessThanOrEqual => "良";
        public string LightSwitch => "諒";
        public string LockClock => "量";
        public string MagnifyClose => "勵";
        public string MapMinus => "呂";
        public string MapOutline => "女";
        public string MapPlus => "廬";
        public string MapSearch => "旅";
        public string MapSearchOutline => "濾";
        public string MaterialDesign => "礪";
        public string Medal => "閭";
        public string MicrosoftDynamics => "驪";
        public string MonitorCellphone => "麗";
        public string MonitorCellphoneStar => "黎";
        public string MouseBluetooth => "力";
        public string Muffin => "曆";
        public string NotEqual => "歷";
        public string NotEqualVariant => "轢";
        public string NpmVariant => "年";
        public string NpmVariantOutline => "憐";
        public string OfficeBuilding => "戀";
        public string PlusMinus => "撚";
        public string PlusMinusBox => "漣";
        public string Podcast => "煉";
        public string ProgressCheck => "璉";
        public string ProgressClock => "秊";
        public string ProgressDownload => "練";
        public string ProgressUpload => "聯";
        public string Qi => "輦";
        public string RecordPlayer => "蓮";
        public string Restore => "連";
        public string ShieldOffOutline => "鍊";
        public string ShieldLock => "列";
        public string ShieldOff => "劣";
        public string SetTopBox => "咽";
        public string Shower => "烈";
        public string ShowerHead => "裂";
        /// <summary>
        /// Because these are instance properties, reflection can list them:
        /// typeof(MaterialIcons).GetProperties() returns the public properties of every part of the
        /// class together, and each one here has type string.
        /// </summary>
        public string SpeakerBluetooth => "說";
        public string SquareRootBox => "廉";
        public string StarCircleOutline => "念";
        public string StarFace => "捻";
        public string TableMergeCells => "殮";
        public string TabletCellphone => "簾";
        public string Text => "獵";
        public string TextShort => "令";
        public string TextSubject => "囹";
        public string Toilet => "寧";
        public string Toolbox => "嶺";
        public string ToolboxOutline => "怜";
        public string Tournament => "玲";
        public string TwoFactorAuthentication => "瑩";
        public string UmbrellaClosed => "羚";
        public string Unreal => "聆";
        public string VideoMinus => "鈴";
        public string VideoPlus => "零";
        public string Volleyball => "靈";
        public string WeightPound => "領";
        public string Whistle => "例";
        public string ArrowBottomLeftBoldOutline => "禮";
        public string ArrowBottomLeftThick => "醴";
        public string ArrowBottomRightBoldOutline => "隸";
        public string ArrowBottomRightThick => "惡";
        /// <summary>
        /// When an icon is looked up by its property name held as text, nameof(ArrowDecision)
        /// produces that name checked at build time. Renaming the property then breaks the build
        /// instead of a run-time lookup.
        /// </summary>
        public string ArrowDecision => "了";
        public string ArrowDecisionAuto => "僚";
        public string ArrowDecisionAutoOutline => "寮";
        public string ArrowDecisionOutline => "尿";
        public string ArrowDownBoldOutline => "料";
        public string ArrowLeftBoldOutline => "樂";
        public string ArrowLeftRightBoldOutline => "燎";
        public string ArrowRightBoldOutline => "療";
        public string ArrowTopLeftBoldOutline => "蓼";
        public string ArrowTopLeftThick => "遼";
        public string ArrowTopRightBoldOutline => "龍";
        public string ArrowTopRightThick => "暈";
        public string ArrowUpBoldOutline => "阮";
        public string ArrowUpDownBoldOutline => "劉";
        public string Ballot => "杻";
        public string BallotOutline => "柳";
        public string Betamax => "流";
        public string BookmarkMinus => "溜";
        public string BookmarkMinusOutline => "琉";
        public string BookmarkOff => "留";
        public string BookmarkOffOutline => "硫";
        public string Braille => "紐";
        public string Brain => "類";
        public string CalendarHeart => "六";
        public string CalendarStar => "戮";
        public string Cassette => "陸";
        public string CellphoneArrowDown => "倫";
        public string ChevronDownBox => "崙";
        public string ChevronDownBoxOutline => "淪";
        public string ChevronLeftBox => "輪";
        public string ChevronLeftBoxOutline => "律";
        public string ChevronRightBox => "慄";
        public string ChevronRightBoxOutline => "栗";
        public string ChevronUpBox => "率";
        public string ChevronUpBoxOutline => "隆";
        /// <summary>
        /// No getter here returns null or an empty string, since each returns a non-empty literal,
        /// so callers can use any value as text without a null or length check.
        /// </summary>
        public string CircleMedium => "利";
        public string CircleSmall => "吏";
        public string CloudAlert => "履";
        public string CommentArrowLeft => "易";
        public string CommentArrowLeftOutline => "李";
        public string CommentArrowRight => "梨";
        /// <summary>
        /// New entries follow the same shape: a get-only expression-bodied string property placed
        /// in code order. An escape and the matching literal character compile to the same string
        /// value, so the choice only affects how the source is stored and read.
        /// </summary>
        public string CommentArrowRightOutline => "泥";
    }
}
