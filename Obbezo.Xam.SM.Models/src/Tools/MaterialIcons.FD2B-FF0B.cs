/*
 * Maps 415 descriptive names to one-character strings whose code points run from U+FD2B up to
 * U+FF0B. Each read-only property returns a fixed literal and reads no state, so properties can be
 * read from any instance, in any order, any number of times. Values rise by one per property in
 * declaration order. The sequence skips U+FDD0–U+FDEF, U+FE00–U+FE0F, U+FE20–U+FE2F, U+FE6F and
 * U+FEFF, so the file splits into six unbroken runs. Callers get a character by reading the
 * property with the matching name; the value does not depend on where the declaration sits.
 */
namespace Obbezo.Xam.SM.Models.Tools
{
    public partial class MaterialIcons
    {
        /// <summary>
        /// Opens the first run, which climbs by exactly one per property from U+FD2B to U+FDCF.
        /// Each value is a written literal, not an offset computed from this one, so moving or
        /// reordering declarations changes no value. Position predicts a value only inside a run:
        /// AxisYArrow, two properties later, is 0xFD2B + 2 = 0xFD2D. U+FD2B lies in Unicode's
        /// Arabic Presentation Forms-A block (U+FB50–U+FDFF), not the Private Use Area, so a font
        /// without its own glyph here may draw a standard character instead.
        /// </summary>
        public string AxisXRotateCounterclockwise { get { return "\uFD2B"; } }

        public string AxisXYArrowLock { get { return "\uFD2C"; } }

        public string AxisYArrow { get { return "\uFD2D"; } }

        public string AxisYArrowLock { get { return "\uFD2E"; } }

        public string AxisYRotateClockwise { get { return "\uFD2F"; } }

        public string AxisYRotateCounterclockwise { get { return "\uFD30"; } }

        public string AxisZArrow { get { return "\uFD31"; } }

        public string AxisZArrowLock { get { return "\uFD32"; } }

        public string AxisZRotateClockwise { get { return "\uFD33"; } }

        public string AxisZRotateCounterclockwise { get { return "\uFD34"; } }

        public string BellAlert { get { return "\uFD35"; } }

        public string BellCircle { get { return "\uFD36"; } }

        public string BellCircleOutline { get { return "\uFD37"; } }

        public string CalendarMinus { get { return "\uFD38"; } }

        public string CameraOutline { get { return "\uFD39"; } }

        public string CarBrakeHold { get { return "\uFD3A"; } }

        public string CarBrakeParking { get { return "\uFD3B"; } }

        public string CarCruiseControl { get { return "\uFD3C"; } }

        public string CarDefrostFront { get { return "\uFD3D"; } }

        public string CarDefrostRear { get { return "\uFD3E"; } }

        public string CarParkingLights { get { return "\uFD3F"; } }

        public string CarTractionControl { get { return "\uFD40"; } }

        /// <summary>
        /// The name breaks the alphabetical order around it, yet it takes the next code point,
        /// U+FD41, right after CarTractionControl's U+FD40. Values follow declaration order and
        /// never the names. Sorting these declarations alphabetically would change no value, but it
        /// would scatter the numeric sequence that makes gaps and duplicates easy to see.
        /// </summary>
        public string BagCarryOnCheck { get { return "\uFD41"; } }

        public string CartArrowDown { get { return "\uFD42"; } }

        public string CartArrowUp { get { return "\uFD43"; } }

        public string CartMinus { get { return "\uFD44"; } }

        public string CartRemove { get { return "\uFD45"; } }

        public string ContactlessPayment { get { return "\uFD46"; } }

        public string CreativeCommons { get { return "\uFD47"; } }

        public string CreditCardWireless { get { return "\uFD48"; } }

        public string Cricket { get { return "\uFD49"; } }

        public string DevTo { get { return "\uFD4A"; } }

        public string DomainOff { get { return "\uFD4B"; } }

        public string FaceAgent { get { return "\uFD4C"; } }

        public string FastForward10 { get { return "\uFD4D"; } }

        public string Flare { get { return "\uFD4E"; } }

        public string FormatTextRotationDown { get { return "\uFD4F"; } }

        public string FormatTextRotationNone { get { return "\uFD50"; } }

        public string Forwardburger { get { return "\uFD51"; } }

        public string GestureSwipe { get { return "\uFD52"; } }

        public string GestureTapHold { get { return "\uFD53"; } }

        public string Gif { get { return "\uFD54"; } }

        public string GoKart { get { return "\uFD55"; } }

        public string GoKartTrack { get { return "\uFD56"; } }

        public string Goodreads { get { return "\uFD57"; } }

        public string Grain { get { return "\uFD58"; } }

        public string Hdr { get { return "\uFD59"; } }

        public string HdrOff { get { return "\uFD5A"; } }

        public string Hiking { get { return "\uFD5B"; } }

        public string HomeFloor1 { get { return "\uFD5C"; } }

        public string HomeFloor2 { get { return "\uFD5D"; } }

        public string HomeFloor3 { get { return "\uFD5E"; } }

        public string HomeFloorA { get { return "\uFD5F"; } }

        public string HomeFloorB { get { return "\uFD60"; } }

        public string HomeFloorG { get { return "\uFD61"; } }

        public string HomeFloorL { get { return "\uFD62"; } }

        public string Kabaddi { get { return "\uFD63"; } }

        public string MailboxOpen { get { return "\uFD64"; } }

        public string MailboxOpenOutline { get { return "\uFD65"; } }

        public string MailboxOpenUp { get { return "\uFD66"; } }

        public string MailboxOpenUpOutline { get { return "\uFD67"; } }

        public string MailboxOutline { get { return "\uFD68"; } }

        public string MailboxUp { get { return "\uFD69"; } }

        public string MailboxUpOutline { get { return "\uFD6A"; } }

        public string MixedMartialArts { get { return "\uFD6B"; } }

        public string MonitorOff { get { return "\uFD6C"; } }

        public string MotionSensor { get { return "\uFD6D"; } }

        public string PointOfSale { get { return "\uFD6E"; } }

        public string RacingHelmet { get { return "\uFD6F"; } }

        public string Racquetball { get { return "\uFD70"; } }

        public string RestartOff { get { return "\uFD71"; } }

        public string Rewind30 { get { return "\uFD72"; } }

        public string RoomServiceOutline { get { return "\uFD73"; } }

        public string RotateOrbit { get { return "\uFD74"; } }

        public string Rugby { get { return "\uFD75"; } }

        public string ShieldSearch { get { return "\uFD76"; } }

        public string SolarPanel { get { return "\uFD77"; } }

        public string SolarPanelLarge { get { return "\uFD78"; } }

        public string SubwayAlertVariant { get { return "\uFD79"; } }

        public string Tea { get { return "\uFD7A"; } }

        public string TeaOutline { get { return "\uFD7B"; } }

        public string Tennis { get { return "\uFD7C"; } }

        public string TransferDown { get { return "\uFD7D"; } }

        public string TransferLeft { get { return "\uFD7E"; } }

        public string TransferUp { get { return "\uFD7F"; } }

        public string TrophyBroken { get { return "\uFD80"; } }

        public string WindTurbine { get { return "\uFD81"; } }

        public string WiperWash { get { return "\uFD82"; } }

        /// <summary>
        /// The names begin again at A while the value simply continues: WiperWash's U+FD82 plus one
        /// gives U+FD83. This is one of several places, along with ScrewLag, PaletteOutline,
        /// AlarmNote and Bacteria, where a new alphabetical stretch starts with no jump in code
        /// points. A jump in the values is the only sign of a gap.
        /// </summary>
        public string AccountBadge { get { return "\uFD83"; } }

        public string AccountBadgeAlert { get { return "\uFD84"; } }

        public string AccountBadgeAlertOutline { get { return "\uFD85"; } }

        public string AccountBadgeOutline { get { return "\uFD86"; } }

        public string AccountCardDetailsOutline { get { return "\uFD87"; } }

        public string AirHorn { get { return "\uFD88"; } }

        public string ApplicationExport { get { return "\uFD89"; } }

        public string ApplicationImport { get { return "\uFD8A"; } }

        public string Bandage { get { return "\uFD8B"; } }

        public string BankMinus { get { return "\uFD8C"; } }

        public string BankPlus { get { return "\uFD8D"; } }

        public string BankRemove { get { return "\uFD8E"; } }

        public string Bolt { get { return "\uFD8F"; } }

        public string Bugle { get { return "\uFD90"; } }

        public string Cactus { get { return "\uFD91"; } }

        public string CameraWireless { get { return "\uFD92"; } }

        public string CameraWirelessOutline { get { return "\uFD93"; } }

        public string CashMarker { get { return "\uFD94"; } }

        public string ChevronTripleDown { get { return "\uFD95"; } }

        public string ChevronTripleLeft { get { return "\uFD96"; } }

        public string ChevronTripleRight { get { return "\uFD97"; } }

        public string ChevronTripleUp { get { return "\uFD98"; } }

        public string ClosedCaptionOutline { get { return "\uFD99"; } }

        public string CreditCardMarker { get { return "\uFD9A"; } }

        public string DivingFlippers { get { return "\uFD9B"; } }

        public string DivingHelmet { get { return "\uFD9C"; } }

        public string DivingScuba { get { return "\uFD9D"; } }

        public string DivingScubaFlag { get { return "\uFD9E"; } }

        public string DivingScubaTank { get { return "\uFD9F"; } }

        public string DivingScubaTankMultiple { get { return "\uFDA0"; } }

        public string DivingSnorkel { get { return "\uFDA1"; } }

        public string FileCancel { get { return "\uFDA2"; } }

        public string FileCancelOutline { get { return "\uFDA3"; } }

        public string FileDocumentEdit { get { return "\uFDA4"; } }

        public string FileDocumentEditOutline { get { return "\uFDA5"; } }

        public string FileEye { get { return "\uFDA6"; } }

        public string FileEyeOutline { get { return "\uFDA7"; } }

        public string FolderAlert { get { return "\uFDA8"; } }

        public string FolderAlertOutline { get { return "\uFDA9"; } }

        public string FolderEditOutline { get { return "\uFDAA"; } }

        public string FolderOpenOutline { get { return "\uFDAB"; } }

        public string FormatListBulletedSquare { get { return "\uFDAC"; } }

        public string GantryCrane { get { return "\uFDAD"; } }

        /// <summary>
        /// HomeFloor0 and HomeFloorNegative1 are U+FDAE and U+FDAF. The rest of that family,
        /// HomeFloor1 to HomeFloorL, is U+FD5C–U+FD62, 76 code points earlier (0xFDAE − 0xFD62 =
        /// 0x4C). Members of one name family are not one contiguous range, so code needing a whole
        /// family must name each property.
        /// </summary>
        public string HomeFloor0 { get { return "\uFDAE"; } }

        public string HomeFloorNegative1 { get { return "\uFDAF"; } }

        public string HomeGroup { get { return "\uFDB0"; } }

        public string Jabber { get { return "\uFDB1"; } }

        public string KeyOutline { get { return "\uFDB2"; } }

        public string Leak { get { return "\uFDB3"; } }

        public string LeakOff { get { return "\uFDB4"; } }

        public string MarkerCancel { get { return "\uFDB5"; } }

        public string Mine { get { return "\uFDB6"; } }

        public string MonitorLock { get { return "\uFDB7"; } }

        public string MonitorStar { get { return "\uFDB8"; } }

        public string MovieOutline { get { return "\uFDB9"; } }

        public string MusicNotePlus { get { return "\uFDBA"; } }

        public string Nail { get { return "\uFDBB"; } }

        public string Ocarina { get { return "\uFDBC"; } }

        public string PassportBiometric { get { return "\uFDBD"; } }

        public string PenLock { get { return "\uFDBE"; } }

        public string PenMinus { get { return "\uFDBF"; } }

        public string PenOff { get { return "\uFDC0"; } }

        public string PenPlus { get { return "\uFDC1"; } }

        public string PenRemove { get { return "\uFDC2"; } }

        public string PencilLockOutline { get { return "\uFDC3"; } }

        public string PencilMinus { get { return "\uFDC4"; } }

        public string PencilMinusOutline { get { return "\uFDC5"; } }

        public string PencilOffOutline { get { return "\uFDC6"; } }

        public string PencilPlus { get { return "\uFDC7"; } }

        public string PencilPlusOutline { get { return "\uFDC8"; } }

        public string PencilRemove { get { return "\uFDC9"; } }

        public string PencilRemoveOutline { get { return "\uFDCA"; } }

        public string PhoneOff { get { return "\uFDCB"; } }

        public string PhoneOutline { get { return "\uFDCC"; } }

        public string PiHole { get { return "\uFDCD"; } }

        public string PlaylistStar { get { return "\uFDCE"; } }

        /// <summary>
        /// Closes the first run at U+FDCF. It is the 165th value counted from U+FD2B, since 0xFDCF
        /// − 0xFD2B = 164 and the count includes both ends.
        /// </summary>
        public string ScrewFlatTop { get { return "\uFDCF"; } }

        /// <summary>
        /// Between U+FDCF and this U+FDF0 the sequence skips the 32 code points U+FDD0–U+FDEF,
        /// which Unicode reserves as noncharacters. From here to CarOff, U+FDF0–U+FDFF, the 16
        /// values fill the last part of Arabic Presentation Forms-A.
        /// </summary>
        public string AccountBadgeHorizontal { get { return "\uFDF0"; } }

        public string AccountBadgeHorizontalOutline { get { return "\uFDF1"; } }

        public string Aws { get { return "\uFDF2"; } }

        public string BagPersonal { get { return "\uFDF3"; } }

        public string BagPersonalOff { get { return "\uFDF4"; } }

        public string BagPersonalOffOutline { get { return "\uFDF5"; } }

        public string BagPersonalOutline { get { return "\uFDF6"; } }

        public string Biathlon { get { return "\uFDF7"; } }

        public string BookmarkMultiple { get { return "\uFDF8"; } }

        public string BookmarkMultipleOutline { get { return "\uFDF9"; } }

        public string CalendarMonth { get { return "\uFDFA"; } }

        public string CalendarMonthOutline { get { return "\uFDFB"; } }

        public string CameraRetake { get { return "\uFDFC"; } }

        public string CameraRetakeOutline { get { return "\uFDFD"; } }

        public string CarBack { get { return "\uFDFE"; } }

        public string CarOff { get { return "\uFDFF"; } }

        /// <summary>
        /// The step from CarOff's U+FDFF to U+FE10 skips the 16 code points U+FE00–U+FE0F. These
        /// are Unicode's variation selectors, which attach to the preceding character and change
        /// how it is drawn instead of standing alone. This run, U+FE10 through GamepadRound's
        /// U+FE1F, holds 16 values in the Vertical Forms block.
        /// </summary>
        public string FileVideoOutline { get { return "\uFE10"; } }

        public string Fireplace { get { return "\uFE11"; } }

        public string FireplaceOff { get { return "\uFE12"; } }

        public string Firework { get { return "\uFE13"; } }

        public string FormatColorHighlight { get { return "\uFE14"; } }

        public string FormatTextVariant { get { return "\uFE15"; } }

        public string GamepadCircle { get { return "\uFE16"; } }

        public string GamepadCircleDown { get { return "\uFE17"; } }

        public string GamepadCircleLeft { get { return "\uFE18"; } }

        public string GamepadCircleOutline { get { return "\uFE19"; } }

        public string GamepadCircleRight { get { return "\uFE1A"; } }

        public string GamepadCircleUp { get { return "\uFE1B"; } }

        public string GamepadDown { get { return "\uFE1C"; } }

        public string GamepadLeft { get { return "\uFE1D"; } }

        public string GamepadRight { get { return "\uFE1E"; } }

        public string GamepadRound { get { return "\uFE1F"; } }

        /// <summary>
        /// Between GamepadRound (U+FE1F) and this U+FE30 the sequence skips U+FE20–U+FE2F,
        /// Unicode's combining half marks. Combining marks join onto the character before them in
        /// text layout. From here a run of 63 values climbs without a break to CheckBold at U+FE6E.
        /// </summary>
        public string LayersPlus { get { return "\uFE30"; } }

        public string LayersRemove { get { return "\uFE31"; } }

        public string LightbulbOff { get { return "\uFE32"; } }

        public string LightbulbOffOutline { get { return "\uFE33"; } }

        public string MonitorScreenshot { get { return "\uFE34"; } }

        public string NfcOff { get { return "\uFE35"; } }

        public string NfcSearchVariant { get { return "\uFE36"; } }

        public string NfcVariantOff { get { return "\uFE37"; } }

        public string NotebookMultiple { get { return "\uFE38"; } }

        public string PdfBox { get { return "\uFE39"; } }

        public string PictureInPictureBottomRight { get { return "\uFE3A"; } }

        public string PictureInPictureBottomRightOutline { get { return "\uFE3B"; } }

        public string PictureInPictureTopRight { get { return "\uFE3C"; } }

        public string PictureInPictureTopRightOutline { get { return "\uFE3D"; } }

        public string Printer3dNozzle { get { return "\uFE3E"; } }

        public string Printer3dNozzleOutline { get { return "\uFE3F"; } }

        public string PrinterOff { get { return "\uFE40"; } }

        public string Rectangle { get { return "\uFE41"; } }

        public string RectangleOutline { get { return "\uFE42"; } }

        public string Rivet { get { return "\uFE43"; } }

        public string SawBlade { get { return "\uFE44"; } }

        public string Seed { get { return "\uFE45"; } }

        public string SeedOutline { get { return "\uFE46"; } }

        public string SignalDistanceVariant { get { return "\uFE47"; } }

        public string Spade { get { return "\uFE48"; } }

        public string Sprout { get { return "\uFE49"; } }

        public string SproutOutline { get { return "\uFE4A"; } }

        public string TableTennis { get { return "\uFE4B"; } }

        public string TreeOutline { get { return "\uFE4C"; } }

        public string ViewComfy { get { return "\uFE4D"; } }

        public string ViewCompact { get { return "\uFE4E"; } }

        public string ViewCompactOutline { get { return "\uFE4F"; } }

        public string Vuetify { get { return "\uFE50"; } }

        public string WeatherCloudyArrowRight { get { return "\uFE51"; } }

        public string XboxControllerMenu { get { return "\uFE52"; } }

        public string XboxControllerView { get { return "\uFE53"; } }

        /// <summary>
        /// Screw names resume here at U+FE54, while ScrewFlatTop sits back at U+FDCF in the first
        /// run. The four screw properties in this block, U+FE54–U+FE57, are consecutive. The family
        /// as a whole spans two runs, so no single range test covers it.
        /// </summary>
        public string ScrewLag { get { return "\uFE54"; } }

        public string ScrewMachineFlatTop { get { return "\uFE55"; } }

        public string ScrewMachineRoundTop { get { return "\uFE56"; } }

        public string ScrewRoundTop { get { return "\uFE57"; } }

        public string SendCircle { get { return "\uFE58"; } }

        public string SendCircleOutline { get { return "\uFE59"; } }

        public string ShoePrint { get { return "\uFE5A"; } }

        public string Signature { get { return "\uFE5B"; } }

        public string SignatureFreehand { get { return "\uFE5C"; } }

        public string SignatureImage { get { return "\uFE5D"; } }

        public string SignatureText { get { return "\uFE5E"; } }

        public string SlopeDownhill { get { return "\uFE5F"; } }

        public string SlopeUphill { get { return "\uFE60"; } }

        public string ThermometerAlert { get { return "\uFE61"; } }

        public string ThermometerChevronDown { get { return "\uFE62"; } }

        public string ThermometerChevronUp { get { return "\uFE63"; } }

        public string ThermometerMinus { get { return "\uFE64"; } }

        public string ThermometerPlus { get { return "\uFE65"; } }

        public string TranslateOff { get { return "\uFE66"; } }

        public string UploadOutline { get { return "\uFE67"; } }

        public string VolumeVariantOff { get { return "\uFE68"; } }

        public string Wallpaper { get { return "\uFE69"; } }

        public string WaterOutline { get { return "\uFE6A"; } }

        public string WifiStar { get { return "\uFE6B"; } }

        public string PaletteOutline { get { return "\uFE6C"; } }

        public string CastEducation { get { return "\uFE6D"; } }

        public string CheckBold { get { return "\uFE6E"; } }

        /// <summary>
        /// U+FE6F is skipped between CheckBold (U+FE6E) and this U+FE70. It is the only
        /// single-value hole in the file, and it separates the 63-value run U+FE30–U+FE6E from the
        /// 143-value run U+FE70–U+FEFE. U+FE70 is the first code point of Unicode's Arabic
        /// Presentation Forms-B block, which runs to U+FEFF.
        /// </summary>
        public string CheckUnderline { get { return "\uFE70"; } }

        public string CheckUnderlineCircle { get { return "\uFE71"; } }

        public string CheckUnderlineCircleOutline { get { return "\uFE72"; } }

        public string CircularSaw { get { return "\uFE73"; } }

        public string Comma { get { return "\uFE74"; } }

        public string CommaBox { get { return "\uFE75"; } }

        public string CommaBoxOutline { get { return "\uFE76"; } }

        public string CommaCircle { get { return "\uFE77"; } }

        public string CommaCircleOutline { get { return "\uFE78"; } }

        public string ContentSaveMove { get { return "\uFE79"; } }

        public string ContentSaveMoveOutline { get { return "\uFE7A"; } }

        public string FileCheckOutline { get { return "\uFE7B"; } }

        public string FileMusicOutline { get { return "\uFE7C"; } }

        public string FilePdfOutline { get { return "\uFE7D"; } }

        public string GamepadRoundDown { get { return "\uFE7E"; } }

        public string GamepadRoundLeft { get { return "\uFE7F"; } }

        public string GamepadRoundOutline { get { return "\uFE80"; } }

        public string GamepadRoundRight { get { return "\uFE81"; } }

        public string GamepadRoundUp { get { return "\uFE82"; } }

        public string GamepadUp { get { return "\uFE83"; } }

        public string Gatsby { get { return "\uFE84"; } }

        public string Gift { get { return "\uFE85"; } }

        public string Grill { get { return "\uFE86"; } }

        public string HandLeft { get { return "\uFE87"; } }

        public string HandRight { get { return "\uFE88"; } }

        public string HandSaw { get { return "\uFE89"; } }

        public string ImageFrame { get { return "\uFE8A"; } }

        public string InvertColorsOff { get { return "\uFE8B"; } }

        public string KeyboardOffOutline { get { return "\uFE8C"; } }

        public string LayersMinus { get { return "\uFE8D"; } }

        public string AlarmNote { get { return "\uFE8E"; } }

        public string AlarmNoteOff { get { return "\uFE8F"; } }

        public string ArrowLeftRight { get { return "\uFE90"; } }

        public string ArrowLeftRightBold { get { return "\uFE91"; } }

        public string ArrowTopLeftBottomRight { get { return "\uFE92"; } }

        public string ArrowTopLeftBottomRightBold { get { return "\uFE93"; } }

        public string ArrowTopRightBottomLeft { get { return "\uFE94"; } }

        public string ArrowTopRightBottomLeftBold { get { return "\uFE95"; } }

        public string ArrowUpDown { get { return "\uFE96"; } }

        public string ArrowUpDownBold { get { return "\uFE97"; } }

        public string AtomVariant { get { return "\uFE98"; } }

        public string BabyFace { get { return "\uFE99"; } }

        public string BabyFaceOutline { get { return "\uFE9A"; } }

        public string BackspaceReverse { get { return "\uFE9B"; } }

        public string BackspaceReverseOutline { get { return "\uFE9C"; } }

        public string BankOutline { get { return "\uFE9D"; } }

        /// <summary>
        /// Outline variants are often the next code point after their base: Rectangle U+FE41 and
        /// RectangleOutline U+FE42, or BabyFace U+FE99 and BabyFaceOutline U+FE9A. That pattern
        /// breaks here. BellAlert is U+FD35, 0xFE9E − 0xFD35 = 0x169 = 361 code points before this
        /// value, so an Outline string cannot be derived by adding one to its base.
        /// </summary>
        public string BellAlertOutline { get { return "\uFE9E"; } }

        public string BookPlay { get { return "\uFE9F"; } }

        public string BookPlayOutline { get { return "\uFEA0"; } }

        public string BookSearch { get { return "\uFEA1"; } }

        public string BookSearchOutline { get { return "\uFEA2"; } }

        public string BoomGate { get { return "\uFEA3"; } }

        public string BoomGateAlert { get { return "\uFEA4"; } }

        public string BoomGateAlertOutline { get { return "\uFEA5"; } }

        public string BoomGateDown { get { return "\uFEA6"; } }

        public string BoomGateDownOutline { get { return "\uFEA7"; } }

        public string BoomGateOutline { get { return "\uFEA8"; } }

        public string BoomGateUp { get { return "\uFEA9"; } }

        public string BoomGateUpOutline { get { return "\uFEAA"; } }

        public string CalendarRepeat { get { return "\uFEAB"; } }

        public string CalendarRepeatOutline { get { return "\uFEAC"; } }

        public string CellphoneNfc { get { return "\uFEAD"; } }

        public string ChartAreasplineVariant { get { return "\uFEAE"; } }

        public string ChartScatterPlot { get { return "\uFEAF"; } }

        /// <summary>
        /// Variant and plain names are independent entries. ChartTimelineVariant, ChartTree and the
        /// chart names before them each hold their own literal, and no property here returns
        /// another property's value or builds one from a neighbour.
        /// </summary>
        public string ChartTimelineVariant { get { return "\uFEB0"; } }

        public string ChartTree { get { return "\uFEB1"; } }

        public string CircleDouble { get { return "\uFEB2"; } }

        public string CircleExpand { get { return "\uFEB3"; } }

        public string ClockDigital { get { return "\uFEB4"; } }

        public string ContactMailOutline { get { return "\uFEB5"; } }

        public string ContactPhone { get { return "\uFEB6"; } }

        public string ContactPhoneOutline { get { return "\uFEB7"; } }

        public string Cowboy { get { return "\uFEB8"; } }

        public string CurrencyRial { get { return "\uFEB9"; } }

        public string DeleteEmptyOutline { get { return "\uFEBA"; } }

        public string Dolly { get { return "\uFEBB"; } }

        public string ElectricSwitch { get { return "\uFEBC"; } }

        public string Ellipse { get { return "\uFEBD"; } }

        public string EllipseOutline { get { return "\uFEBE"; } }

        public string Equalizer { get { return "\uFEBF"; } }

        public string EqualizerOutline { get { return "\uFEC0"; } }

        public string FerrisWheel { get { return "\uFEC1"; } }

        public string FileDelimitedOutline { get { return "\uFEC2"; } }

        public string FileDocumentBoxCheck { get { return "\uFEC3"; } }

        public string FileDocumentBoxCheckOutline { get { return "\uFEC4"; } }

        public string FileDocumentBoxMinus { get { return "\uFEC5"; } }

        public string FileDocumentBoxMinusOutline { get { return "\uFEC6"; } }

        public string FileDocumentBoxPlus { get { return "\uFEC7"; } }

        public string FileDocumentBoxPlusOutline { get { return "\uFEC8"; } }

        public string FileDocumentBoxRemove { get { return "\uFEC9"; } }

        public string FileDocumentBoxRemoveOutline { get { return "\uFECA"; } }

        public string FileDocumentBoxSearch { get { return "\uFECB"; } }

        public string FileDocumentBoxSearchOutline { get { return "\uFECC"; } }

        public string FileImageOutline { get { return "\uFECD"; } }

        public string FingerprintOff { get { return "\uFECE"; } }

        public string FormatListTriangle { get { return "\uFECF"; } }

        public string FormatOverline { get { return "\uFED0"; } }

        public string FrequentlyAskedQuestions { get { return "\uFED1"; } }

        public string GamepadSquare { get { return "\uFED2"; } }

        public string GamepadSquareOutline { get { return "\uFED3"; } }

        public string GamepadVariantOutline { get { return "\uFED4"; } }

        public string GasStationOutline { get { return "\uFED5"; } }

        public string GooglePodcast { get { return "\uFED6"; } }

        public string HomeAnalytics { get { return "\uFED7"; } }

        public string Mail { get { return "\uFED8"; } }

        public string MapCheck { get { return "\uFED9"; } }

        public string MapCheckOutline { get { return "\uFEDA"; } }

        public string NoteCircle { get { return "\uFEDB"; } }

        public string NotebookOutline { get { return "\uFEDC"; } }

        public string Penguin { get { return "\uFEDD"; } }

        public string RadioactiveOff { get { return "\uFEDE"; } }

        public string RecordCircle { get { return "\uFEDF"; } }

        public string RecordCircleOutline { get { return "\uFEE0"; } }

        public string RemoteOff { get { return "\uFEE1"; } }

        public string RemoteTv { get { return "\uFEE2"; } }

        public string RemoteTvOff { get { return "\uFEE3"; } }

        /// <summary>
        /// Digits in a name are part of the identifier only and carry no numeric meaning for the
        /// value. Rotate3d returns U+FEE4 purely by its place in the run, just as Cpu32Bit and
        /// Cpu64Bit further down are simply U+FEFC and U+FEFD.
        /// </summary>
        public string Rotate3d { get { return "\uFEE4"; } }

        public string Sailing { get { return "\uFEE5"; } }

        public string ScatterPlot { get { return "\uFEE6"; } }

        public string ScatterPlotOutline { get { return "\uFEE7"; } }

        public string Segment { get { return "\uFEE8"; } }

        public string ShieldAlert { get { return "\uFEE9"; } }

        public string ShieldAlertOutline { get { return "\uFEEA"; } }

        public string TabletDashboard { get { return "\uFEEB"; } }

        public string TelevisionPlay { get { return "\uFEEC"; } }

        public string Unicode { get { return "\uFEED"; } }

        public string Video3dVariant { get { return "\uFEEE"; } }

        public string VideoWireless { get { return "\uFEEF"; } }

        public string VideoWirelessOutline { get { return "\uFEF0"; } }

        public string VoiceOff { get { return "\uFEF1"; } }

        public string Bacteria { get { return "\uFEF2"; } }

        public string BacteriaOutline { get { return "\uFEF3"; } }

        public string CalendarAccount { get { return "\uFEF4"; } }

        public string CalendarAccountOutline { get { return "\uFEF5"; } }

        public string CalendarWeekend { get { return "\uFEF6"; } }

        public string CalendarWeekendOutline { get { return "\uFEF7"; } }

        public string CameraPlus { get { return "\uFEF8"; } }

        public string CameraPlusOutline { get { return "\uFEF9"; } }

        public string Campfire { get { return "\uFEFA"; } }

        public string ChatOutline { get { return "\uFEFB"; } }

        public string Cpu32Bit { get { return "\uFEFC"; } }

        public string Cpu64Bit { get { return "\uFEFD"; } }

        /// <summary>
        /// Ends the 143-value run at U+FEFE (0xFEFE − 0xFE70 = 142, plus one). The next code point,
        /// U+FEFF, has no property. It is the zero width no-break space, also used as the byte
        /// order mark, which text readers commonly drop at the start of a stream.
        /// </summary>
        public string CreditCardClock { get { return "\uFEFE"; } }

        /// <summary>
        /// Opens the last run at U+FF00, the start of Unicode's Halfwidth and Fullwidth Forms
        /// block. In this block, as in the Arabic presentation-form blocks that hold most earlier
        /// values, many characters carry compatibility decompositions. NFKC or NFKD normalization,
        /// e.g. string.Normalize(NormalizationForm.FormKC), can therefore turn one of these strings
        /// into a different character so it no longer equals the property. The default Normalize()
        /// uses Form C and applies only canonical mappings.
        /// </summary>
        public string EmailEdit { get { return "\uFF00"; } }

        public string EmailEditOutline { get { return "\uFF01"; } }

        public string EmailMinus { get { return "\uFF02"; } }

        public string EmailMinusOutline { get { return "\uFF03"; } }

        public string EmailMultiple { get { return "\uFF04"; } }

        public string EmailMultipleOutline { get { return "\uFF05"; } }

        public string EmailOpenMultiple { get { return "\uFF06"; } }

        public string EmailOpenMultipleOutline { get { return "\uFF07"; } }

        public string FileCad { get { return "\uFF08"; } }

        public string FileCadBox { get { return "\uFF09"; } }

        public string FilePlusOutline { get { return "\uFF0A"; } }

        /// <summary>
        /// The last and highest value, U+FF0B, is the twelfth in the run U+FF00–U+FF0B. Across all
        /// six runs, 165 + 16 + 16 + 63 + 143 + 12 = 415 properties, one for each declaration. The
        /// next code point in sequence, U+FF0C, has no property.
        /// </summary>
        public string FilterMinus { get { return "\uFF0B"; } }
    }
}
