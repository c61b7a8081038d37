/*
 * Gives names to a fixed run of single-character strings. Each read-only instance property passes
 * one hexadecimal code point to Char.ConvertFromUtf32 and returns the result, so callers can use a
 * name in place of a raw code point. In declaration order the code points rise by one per
 * property, from 0xFB99 at the first to 0xFD2A at the last, with one jump from 0xFC79 to 0xFC7C.
 * No two properties return the same value. There is no field, cache or shared state, and none of
 * the properties is static, so reads need an instance but can happen in any order and any number
 * of times.
 */
using System;

namespace Obbezo.Xam.SM.Models.Tools
{
    public partial class MaterialIcons
    {
        /// <summary>
        /// Char.ConvertFromUtf32 turns the code point into a string on every read, since there is
        /// no backing field. 0xFB99 is 64409 in decimal and lies below 0x10000, so the string is
        /// one UTF-16 char, not a surrogate pair: PanUp.Length is 1 and PanUp[0] equals
        /// (char)0xFB99. The string holds only the code point; the font that renders it decides
        /// which glyph appears. ConvertFromUtf32 throws ArgumentOutOfRangeException only for
        /// surrogate values 0xD800–0xDFFF or values above 0x10FFFF, and no value in this class is
        /// in either range.
        /// </summary>
        public string PanUp{ get{ return Char.ConvertFromUtf32(0xFB99);} }
        public string PanVertical { get { return Char.ConvertFromUtf32(0xFB9A);} }
        /// <summary>
        /// Each property holds exactly one code point, one above the line before, so the
        /// declaration index maps to the value. Pumpkin is the third property and returns 0xFB99 +
        /// 2 = 0xFB9B.
        /// </summary>
        public string Pumpkin { get { return Char.ConvertFromUtf32(0xFB9B);} }
        public string Rollupjs { get { return Char.ConvertFromUtf32(0xFB9C);} }
        /// <summary>
        /// Script, ScriptText and ScriptTextOutline take three consecutive values, 0xFB9D to
        /// 0xFB9F. The longer names add nothing beyond their own single code point, and no property
        /// combines or derives its string from another.
        /// </summary>
        public string Script { get { return Char.ConvertFromUtf32(0xFB9D);} }
        public string ScriptText { get { return Char.ConvertFromUtf32(0xFB9E);} }
        public string ScriptTextOutline { get { return Char.ConvertFromUtf32(0xFB9F);} }
        /// <summary>
        /// Here an Outline name directly follows its plain name and takes the next code point:
        /// ShieldKey is 0xFBA0 and ShieldKeyOutline is 0xFBA1. The plain-then-outline order appears
        /// often in this class but not for every outline, because SkullOutline at 0xFBA4 stands
        /// without a plain partner beside it.
        /// </summary>
        public string ShieldKey { get { return Char.ConvertFromUtf32(0xFBA0);} }
        public string ShieldKeyOutline { get { return Char.ConvertFromUtf32(0xFBA1);} }
        public string SkullCrossbones { get { return Char.ConvertFromUtf32(0xFBA2);} }
        public string SkullCrossbonesOutline { get { return Char.ConvertFromUtf32(0xFBA3);} }
        public string SkullOutline { get { return Char.ConvertFromUtf32(0xFBA4);} }
        public string SpaceInvaders { get { return Char.ConvertFromUtf32(0xFBA5);} }
        public string SpiderWeb { get { return Char.ConvertFromUtf32(0xFBA6);} }
        /// <summary>
        /// ViewSplitHorizontal (0xFBA7) and ViewSplitVertical (0xFBA8) are separate
        /// single-character strings. Nothing relates them at run time beyond being one code point
        /// apart.
        /// </summary>
        public string ViewSplitHorizontal { get { return Char.ConvertFromUtf32(0xFBA7);} }
        public string ViewSplitVertical { get { return Char.ConvertFromUtf32(0xFBA8);} }
        public string SwapHorizontalBold { get { return Char.ConvertFromUtf32(0xFBA9);} }
        public string SwapVerticalBold { get { return Char.ConvertFromUtf32(0xFBAA);} }
        public string TagHeartOutline { get { return Char.ConvertFromUtf32(0xFBAB);} }
        public string TargetAccount { get { return Char.ConvertFromUtf32(0xFBAC);} }
        /// <summary>
        /// Timeline through TimelineTextOutline fill 0xFBAD to 0xFBB0, four values in a row. A
        /// caller that needs the text variant reads TimelineText (0xFBAF) directly; no property
        /// picks a variant from a flag.
        /// </summary>
        public string Timeline { get { return Char.ConvertFromUtf32(0xFBAD);} }
        public string TimelineOutline { get { return Char.ConvertFromUtf32(0xFBAE);} }
        public string TimelineText { get { return Char.ConvertFromUtf32(0xFBAF);} }
        public string TimelineTextOutline { get { return Char.ConvertFromUtf32(0xFBB0);} }
        public string TooltipImageOutline { get { return Char.ConvertFromUtf32(0xFBB1);} }
        public string TooltipPlus { get { return Char.ConvertFromUtf32(0xFBB2);} }
        public string TooltipTextOutline { get { return Char.ConvertFromUtf32(0xFBB3);} }
        public string TrainCar { get { return Char.ConvertFromUtf32(0xFBB4);} }
        public string Triforce { get { return Char.ConvertFromUtf32(0xFBB5);} }
        public string Ubisoft { get { return Char.ConvertFromUtf32(0xFBB6);} }
        public string VideoOffOutline { get { return Char.ConvertFromUtf32(0xFBB7);} }
        public string VideoOutline { get { return Char.ConvertFromUtf32(0xFBB8);} }
        public string WalletOutline { get { return Char.ConvertFromUtf32(0xFBB9);} }
        public string Waze { get { return Char.ConvertFromUtf32(0xFBBA);} }
        public string WrapDisabled { get { return Char.ConvertFromUtf32(0xFBBB);} }
        public string WrenchOutline { get { return Char.ConvertFromUtf32(0xFBBC);} }
        /// <summary>
        /// From here to WatchVibrateOff the names run in alphabetical order while the code points
        /// keep rising by one. Declaration order therefore follows the code points, and within this
        /// run it also follows the names. Because the rise is strict, inserting a name
        /// alphabetically without renumbering everything after it would break the ascending
        /// sequence.
        /// </summary>
        public string AccessPointNetworkOff { get { return Char.ConvertFromUtf32(0xFBBD);} }
        public string AccountCheckOutline { get { return Char.ConvertFromUtf32(0xFBBE);} }
        public string AccountHeartOutline { get { return Char.ConvertFromUtf32(0xFBBF);} }
        public string AccountKeyOutline { get { return Char.ConvertFromUtf32(0xFBC0);} }
        public string AccountMultipleMinusOutline { get { return Char.ConvertFromUtf32(0xFBC1);} }
        public string AccountNetworkOutline { get { return Char.ConvertFromUtf32(0xFBC2);} }
        public string AccountOffOutline { get { return Char.ConvertFromUtf32(0xFBC3);} }
        public string AccountStarOutline { get { return Char.ConvertFromUtf32(0xFBC4);} }
        public string Airbag { get { return Char.ConvertFromUtf32(0xFBC5);} }
        public string AlarmLightOutline { get { return Char.ConvertFromUtf32(0xFBC6);} }
        /// <summary>
        /// The Alpha properties come in groups of three per letter: BoxOutline, Circle,
        /// CircleOutline. With the letter index n (A = 0), BoxOutline is 0xFBC7 + 3n, Circle is
        /// 0xFBC8 + 3n and CircleOutline is 0xFBC9 + 3n. For C, n = 2, so AlphaCBoxOutline is
        /// 0xFBC7 + 6 = 0xFBCD, which matches its getter.
        /// </summary>
        public string AlphaABoxOutline { get { return Char.ConvertFromUtf32(0xFBC7);} }
        /// <summary>
        /// AlphaACircle is 0xFBC8, one above AlphaABoxOutline, so each letter's Circle sits between
        /// its BoxOutline and its CircleOutline in the sequence.
        /// </summary>
        public string AlphaACircle { get { return Char.ConvertFromUtf32(0xFBC8);} }
        public string AlphaACircleOutline { get { return Char.ConvertFromUtf32(0xFBC9);} }
        public string AlphaBBoxOutline { get { return Char.ConvertFromUtf32(0xFBCA);} }
        public string AlphaBCircle { get { return Char.ConvertFromUtf32(0xFBCB);} }
        public string AlphaBCircleOutline { get { return Char.ConvertFromUtf32(0xFBCC);} }
        public string AlphaCBoxOutline { get { return Char.ConvertFromUtf32(0xFBCD);} }
        public string AlphaCCircle { get { return Char.ConvertFromUtf32(0xFBCE);} }
        public string AlphaCCircleOutline { get { return Char.ConvertFromUtf32(0xFBCF);} }
        public string AlphaDBoxOutline { get { return Char.ConvertFromUtf32(0xFBD0);} }
        public string AlphaDCircle { get { return Char.ConvertFromUtf32(0xFBD1);} }
        public string AlphaDCircleOutline { get { return Char.ConvertFromUtf32(0xFBD2);} }
        public string AlphaEBoxOutline { get { return Char.ConvertFromUtf32(0xFBD3);} }
        public string AlphaECircle { get { return Char.ConvertFromUtf32(0xFBD4);} }
        public string AlphaECircleOutline { get { return Char.ConvertFromUtf32(0xFBD5);} }
        public string AlphaFBoxOutline { get { return Char.ConvertFromUtf32(0xFBD6);} }
        public string AlphaFCircle { get { return Char.ConvertFromUtf32(0xFBD7);} }
        public string AlphaFCircleOutline { get { return Char.ConvertFromUtf32(0xFBD8);} }
        public string AlphaGBoxOutline { get { return Char.ConvertFromUtf32(0xFBD9);} }
        public string AlphaGCircle { get { return Char.ConvertFromUtf32(0xFBDA);} }
        public string AlphaGCircleOutline { get { return Char.ConvertFromUtf32(0xFBDB);} }
        public string AlphaHBoxOutline { get { return Char.ConvertFromUtf32(0xFBDC);} }
        public string AlphaHCircle { get { return Char.ConvertFromUtf32(0xFBDD);} }
        public string AlphaHCircleOutline { get { return Char.ConvertFromUtf32(0xFBDE);} }
        /// <summary>
        /// For I, n = 8, so AlphaIBoxOutline is 0xFBC7 + 24 = 0xFBC7 + 0x18 = 0xFBDF. This is the
        /// value in the getter, which confirms the stride of three has held through the first nine
        /// letters.
        /// </summary>
        public string AlphaIBoxOutline { get { return Char.ConvertFromUtf32(0xFBDF);} }
        public string AlphaICircle { get { return Char.ConvertFromUtf32(0xFBE0);} }
        public string AlphaICircleOutline { get { return Char.ConvertFromUtf32(0xFBE1);} }
        public string AlphaJBoxOutline { get { return Char.ConvertFromUtf32(0xFBE2);} }
        public string AlphaJCircle { get { return Char.ConvertFromUtf32(0xFBE3);} }
        public string AlphaJCircleOutline { get { return Char.ConvertFromUtf32(0xFBE4);} }
        public string AlphaKBoxOutline { get { return Char.ConvertFromUtf32(0xFBE5);} }
        public string AlphaKCircle { get { return Char.ConvertFromUtf32(0xFBE6);} }
        public string AlphaKCircleOutline { get { return Char.ConvertFromUtf32(0xFBE7);} }
        public string AlphaLBoxOutline { get { return Char.ConvertFromUtf32(0xFBE8);} }
        public string AlphaLCircle { get { return Char.ConvertFromUtf32(0xFBE9);} }
        public string AlphaLCircleOutline { get { return Char.ConvertFromUtf32(0xFBEA);} }
        public string AlphaMBoxOutline { get { return Char.ConvertFromUtf32(0xFBEB);} }
        public string AlphaMCircle { get { return Char.ConvertFromUtf32(0xFBEC);} }
        public string AlphaMCircleOutline { get { return Char.ConvertFromUtf32(0xFBED);} }
        public string AlphaNBoxOutline { get { return Char.ConvertFromUtf32(0xFBEE);} }
        public string AlphaNCircle { get { return Char.ConvertFromUtf32(0xFBEF);} }
        public string AlphaNCircleOutline { get { return Char.ConvertFromUtf32(0xFBF0);} }
        public string AlphaOBoxOutline { get { return Char.ConvertFromUtf32(0xFBF1);} }
        public string AlphaOCircle { get { return Char.ConvertFromUtf32(0xFBF2);} }
        public string AlphaOCircleOutline { get { return Char.ConvertFromUtf32(0xFBF3);} }
        public string AlphaPBoxOutline { get { return Char.ConvertFromUtf32(0xFBF4);} }
        public string AlphaPCircle { get { return Char.ConvertFromUtf32(0xFBF5);} }
        public string AlphaPCircleOutline { get { return Char.ConvertFromUtf32(0xFBF6);} }
        public string AlphaQBoxOutline { get { return Char.ConvertFromUtf32(0xFBF7);} }
        public string AlphaQCircle { get { return Char.ConvertFromUtf32(0xFBF8);} }
        public string AlphaQCircleOutline { get { return Char.ConvertFromUtf32(0xFBF9);} }
        public string AlphaRBoxOutline { get { return Char.ConvertFromUtf32(0xFBFA);} }
        public string AlphaRCircle { get { return Char.ConvertFromUtf32(0xFBFB);} }
        public string AlphaRCircleOutline { get { return Char.ConvertFromUtf32(0xFBFC);} }
        public string AlphaSBoxOutline { get { return Char.ConvertFromUtf32(0xFBFD);} }
        public string AlphaSCircle { get { return Char.ConvertFromUtf32(0xFBFE);} }
        /// <summary>
        /// 0xFBFF (64511) is the last value before the hexadecimal carry. The next property,
        /// AlphaTBoxOutline, returns 0xFC00 (64512). The sequence continues by one across the
        /// carry, even though the third hex digit changes from B to C.
        /// </summary>
        public string AlphaSCircleOutline { get { return Char.ConvertFromUtf32(0xFBFF);} }
        /// <summary>
        /// For T, n = 19, so AlphaTBoxOutline is 0xFBC7 + 57 = 0xFBC7 + 0x39 = 0xFC00. The letter
        /// formula still holds across the carry shown above.
        /// </summary>
        public string AlphaTBoxOutline { get { return Char.ConvertFromUtf32(0xFC00);} }
        public string AlphaTCircle { get { return Char.ConvertFromUtf32(0xFC01);} }
        public string AlphaTCircleOutline { get { return Char.ConvertFromUtf32(0xFC02);} }
        public string AlphaUBoxOutline { get { return Char.ConvertFromUtf32(0xFC03);} }
        public string AlphaUCircle { get { return Char.ConvertFromUtf32(0xFC04);} }
        public string AlphaUCircleOutline { get { return Char.ConvertFromUtf32(0xFC05);} }
        public string AlphaVBoxOutline { get { return Char.ConvertFromUtf32(0xFC06);} }
        public string AlphaVCircle { get { return Char.ConvertFromUtf32(0xFC07);} }
        public string AlphaVCircleOutline { get { return Char.ConvertFromUtf32(0xFC08);} }
        public string AlphaWBoxOutline { get { return Char.ConvertFromUtf32(0xFC09);} }
        public string AlphaWCircle { get { return Char.ConvertFromUtf32(0xFC0A);} }
        public string AlphaWCircleOutline { get { return Char.ConvertFromUtf32(0xFC0B);} }
        public string AlphaXBoxOutline { get { return Char.ConvertFromUtf32(0xFC0C);} }
        public string AlphaXCircle { get { return Char.ConvertFromUtf32(0xFC0D);} }
        public string AlphaXCircleOutline { get { return Char.ConvertFromUtf32(0xFC0E);} }
        public string AlphaYBoxOutline { get { return Char.ConvertFromUtf32(0xFC0F);} }
        public string AlphaYCircle { get { return Char.ConvertFromUtf32(0xFC10);} }
        public string AlphaYCircleOutline { get { return Char.ConvertFromUtf32(0xFC11);} }
        /// <summary>
        /// The last letter group checks the formula at its end. For Z, n = 25, so AlphaZBoxOutline
        /// is 0xFBC7 + 75 = 0xFBC7 + 0x4B = 0xFC12, and AlphaZCircleOutline is 0xFC14. The Alpha
        /// properties therefore span 78 code points, 0xFBC7 to 0xFC14.
        /// </summary>
        public string AlphaZBoxOutline { get { return Char.ConvertFromUtf32(0xFC12);} }
        public string AlphaZCircle { get { return Char.ConvertFromUtf32(0xFC13);} }
        public string AlphaZCircleOutline { get { return Char.ConvertFromUtf32(0xFC14);} }
        /// <summary>
        /// After the Alpha block the alphabetical order of names resumes with BallotRecount at
        /// 0xFC15, the value right after AlphaZCircleOutline.
        /// </summary>
        public string BallotRecount { get { return Char.ConvertFromUtf32(0xFC15);} }
        public string BallotRecountOutline { get { return Char.ConvertFromUtf32(0xFC16);} }
        public string BasketballHoop { get { return Char.ConvertFromUtf32(0xFC17);} }
        public string BasketballHoopOutline { get { return Char.ConvertFromUtf32(0xFC18);} }
        public string BriefcaseDownloadOutline { get { return Char.ConvertFromUtf32(0xFC19);} }
        public string BriefcaseEditOutline { get { return Char.ConvertFromUtf32(0xFC1A);} }
        public string BriefcaseMinusOutline { get { return Char.ConvertFromUtf32(0xFC1B);} }
        public string BriefcasePlusOutline { get { return Char.ConvertFromUtf32(0xFC1C);} }
        public string BriefcaseRemoveOutline { get { return Char.ConvertFromUtf32(0xFC1D);} }
        public string BriefcaseSearchOutline { get { return Char.ConvertFromUtf32(0xFC1E);} }
        public string BriefcaseUploadOutline { get { return Char.ConvertFromUtf32(0xFC1F);} }
        public string CalendarCheckOutline { get { return Char.ConvertFromUtf32(0xFC20);} }
        public string CalendarRemoveOutline { get { return Char.ConvertFromUtf32(0xFC21);} }
        public string CalendarTextOutline { get { return Char.ConvertFromUtf32(0xFC22);} }
        /// <summary>
        /// CarBrakeAbs through CarTireAlert are seven consecutive values, 0xFC23 to 0xFC29.
        /// CartArrowRight at 0xFC2A follows because "Cart" sorts after "Car" in this run.
        /// </summary>
        public string CarBrakeAbs { get { return Char.ConvertFromUtf32(0xFC23);} }
        public string CarBrakeAlert { get { return Char.ConvertFromUtf32(0xFC24);} }
        public string CarEsp { get { return Char.ConvertFromUtf32(0xFC25);} }
        public string CarLightDimmed { get { return Char.ConvertFromUtf32(0xFC26);} }
        public string CarLightFog { get { return Char.ConvertFromUtf32(0xFC27);} }
        public string CarLightHigh { get { return Char.ConvertFromUtf32(0xFC28);} }
        public string CarTireAlert { get { return Char.ConvertFromUtf32(0xFC29);} }
        public string CartArrowRight { get { return Char.ConvertFromUtf32(0xFC2A);} }
        public string Charity { get { return Char.ConvertFromUtf32(0xFC2B);} }
        public string ChartBellCurve { get { return Char.ConvertFromUtf32(0xFC2C);} }
        public string CheckBoxMultipleOutline { get { return Char.ConvertFromUtf32(0xFC2D);} }
        public string CheckBoxOutline { get { return Char.ConvertFromUtf32(0xFC2E);} }
        public string CheckNetwork { get { return Char.ConvertFromUtf32(0xFC2F);} }
        public string CheckNetworkOutline { get { return Char.ConvertFromUtf32(0xFC30);} }
        public string ClipboardAccountOutline { get { return Char.ConvertFromUtf32(0xFC31);} }
        public string ClipboardArrowDownOutline { get { return Char.ConvertFromUtf32(0xFC32);} }
        public string ClipboardArrowUp { get { return Char.ConvertFromUtf32(0xFC33);} }
        public string ClipboardArrowUpOutline { get { return Char.ConvertFromUtf32(0xFC34);} }
        public string ClipboardPlay { get { return Char.ConvertFromUtf32(0xFC35);} }
        public string ClipboardPlayOutline { get { return Char.ConvertFromUtf32(0xFC36);} }
        public string ClipboardTextPlay { get { return Char.ConvertFromUtf32(0xFC37);} }
        public string ClipboardTextPlayOutline { get { return Char.ConvertFromUtf32(0xFC38);} }
        public string CloseBoxMultiple { get { return Char.ConvertFromUtf32(0xFC39);} }
        public string CloseBoxMultipleOutline { get { return Char.ConvertFromUtf32(0xFC3A);} }
        public string CloseNetworkOutline { get { return Char.ConvertFromUtf32(0xFC3B);} }
        public string ConsoleNetworkOutline { get { return Char.ConvertFromUtf32(0xFC3C);} }
        public string CurrencyIls { get { return Char.ConvertFromUtf32(0xFC3D);} }
        public string DeleteSweepOutline { get { return Char.ConvertFromUtf32(0xFC3E);} }
        public string Diameter { get { return Char.ConvertFromUtf32(0xFC3F);} }
        public string DiameterOutline { get { return Char.ConvertFromUtf32(0xFC40);} }
        public string DiameterVariant { get { return Char.ConvertFromUtf32(0xFC41);} }
        public string DownloadNetworkOutline { get { return Char.ConvertFromUtf32(0xFC42);} }
        public string DumpTruck { get { return Char.ConvertFromUtf32(0xFC43);} }
        /// <summary>
        /// The Emoticon properties take the eighteen values 0xFC44 to 0xFC55. Emoticon itself is
        /// 0xFC44 and EmoticonWinkOutline is 0xFC55; 0xFC55 - 0xFC44 = 0x11 = 17 steps gives
        /// eighteen properties.
        /// </summary>
        public string Emoticon { get { return Char.ConvertFromUtf32(0xFC44);} }
        public string EmoticonAngry { get { return Char.ConvertFromUtf32(0xFC45);} }
        public string EmoticonAngryOutline { get { return Char.ConvertFromUtf32(0xFC46);} }
        public string EmoticonCool { get { return Char.ConvertFromUtf32(0xFC47);} }
        public string EmoticonCry { get { return Char.ConvertFromUtf32(0xFC48);} }
        public string EmoticonCryOutline { get { return Char.ConvertFromUtf32(0xFC49);} }
        public string EmoticonDead { get { return Char.ConvertFromUtf32(0xFC4A);} }
        public string EmoticonDevil { get { return Char.ConvertFromUtf32(0xFC4B);} }
        public string EmoticonExcited { get { return Char.ConvertFromUtf32(0xFC4C);} }
        public string EmoticonHappy { get { return Char.ConvertFromUtf32(0xFC4D);} }
        public string EmoticonKiss { get { return Char.ConvertFromUtf32(0xFC4E);} }
        public string EmoticonKissOutline { get { return Char.ConvertFromUtf32(0xFC4F);} }
        public string EmoticonNeutral { get { return Char.ConvertFromUtf32(0xFC50);} }
        public string EmoticonPoopOutline { get { return Char.ConvertFromUtf32(0xFC51);} }
        public string EmoticonSad { get { return Char.ConvertFromUtf32(0xFC52);} }
        public string EmoticonTongueOutline { get { return Char.ConvertFromUtf32(0xFC53);} }
        public string EmoticonWink { get { return Char.ConvertFromUtf32(0xFC54);} }
        public string EmoticonWinkOutline { get { return Char.ConvertFromUtf32(0xFC55);} }
        public string Eslint { get { return Char.ConvertFromUtf32(0xFC56);} }
        public string FaceRecognition { get { return Char.ConvertFromUtf32(0xFC57);} }
        public string FileSearch { get { return Char.ConvertFromUtf32(0xFC58);} }
        public string FileSearchOutline { get { return Char.ConvertFromUtf32(0xFC59);} }
        public string FileTable { get { return Char.ConvertFromUtf32(0xFC5A);} }
        public string FileTableOutline { get { return Char.ConvertFromUtf32(0xFC5B);} }
        public string FolderKeyNetworkOutline { get { return Char.ConvertFromUtf32(0xFC5C);} }
        public string FolderNetworkOutline { get { return Char.ConvertFromUtf32(0xFC5D);} }
        public string FolderText { get { return Char.ConvertFromUtf32(0xFC5E);} }
        public string FolderTextOutline { get { return Char.ConvertFromUtf32(0xFC5F);} }
        public string FoodAppleOutline { get { return Char.ConvertFromUtf32(0xFC60);} }
        public string Fuse { get { return Char.ConvertFromUtf32(0xFC61);} }
        public string FuseBlade { get { return Char.ConvertFromUtf32(0xFC62);} }
        public string GoogleAdwords { get { return Char.ConvertFromUtf32(0xFC63);} }
        public string GoogleStreetView { get { return Char.ConvertFromUtf32(0xFC64);} }
        public string HazardLights { get { return Char.ConvertFromUtf32(0xFC65);} }
        public string HelpNetworkOutline { get { return Char.ConvertFromUtf32(0xFC66);} }
        public string Iframe { get { return Char.ConvertFromUtf32(0xFC67);} }
        public string IframeOutline { get { return Char.ConvertFromUtf32(0xFC68);} }
        public string ImageSizeSelectActual { get { return Char.ConvertFromUtf32(0xFC69);} }
        public string ImageSizeSelectLarge { get { return Char.ConvertFromUtf32(0xFC6A);} }
        public string ImageSizeSelectSmall { get { return Char.ConvertFromUtf32(0xFC6B);} }
        public string IpNetworkOutline { get { return Char.ConvertFromUtf32(0xFC6C);} }
        public string Ipod { get { return Char.ConvertFromUtf32(0xFC6D);} }
        public string LanguageHaskell { get { return Char.ConvertFromUtf32(0xFC6E);} }
        public string LeafMaple { get { return Char.ConvertFromUtf32(0xFC6F);} }
        public string LinkPlus { get { return Char.ConvertFromUtf32(0xFC70);} }
        public string MapMarkerCheck { get { return Char.ConvertFromUtf32(0xFC71);} }
        /// <summary>
        /// MathCos, MathSin and MathTan do no arithmetic. Like every other getter here, each
        /// returns one character built from a fixed code point: 0xFC72, 0xFC73 and 0xFC74.
        /// </summary>
        public string MathCos { get { return Char.ConvertFromUtf32(0xFC72);} }
        public string MathSin { get { return Char.ConvertFromUtf32(0xFC73);} }
        public string MathTan { get { return Char.ConvertFromUtf32(0xFC74);} }
        public string Microwave { get { return Char.ConvertFromUtf32(0xFC75);} }
        public string MinusNetworkOutline { get { return Char.ConvertFromUtf32(0xFC76);} }
        public string NetworkOff { get { return Char.ConvertFromUtf32(0xFC77);} }
        public string NetworkOffOutline { get { return Char.ConvertFromUtf32(0xFC78);} }
        /// <summary>
        /// NetworkOutline at 0xFC79 is the last value before the only jump in the sequence. The
        /// next property starts at 0xFC7C, so no property here returns 0xFC7A or 0xFC7B.
        /// </summary>
        public string NetworkOutline { get { return Char.ConvertFromUtf32(0xFC79);} }
        /// <summary>
        /// The Numeric circles come in Circle/CircleOutline pairs, two values per digit. For digit
        /// d from 1 to 9, Circle is 0xFC7C + 2(d - 1) and CircleOutline is one more. For d = 9 that
        /// gives 0xFC7C + 16 = 0xFC7C + 0x10 = 0xFC8C, which matches Numeric9Circle.
        /// </summary>
        public string Numeric1Circle { get { return Char.ConvertFromUtf32(0xFC7C);} }
        public string Numeric1CircleOutline { get { return Char.ConvertFromUtf32(0xFC7D);} }
        public string Numeric2Circle { get { return Char.ConvertFromUtf32(0xFC7E);} }
        public string Numeric2CircleOutline { get { return Char.ConvertFromUtf32(0xFC7F);} }
        public string Numeric3Circle { get { return Char.ConvertFromUtf32(0xFC80);} }
        public string Numeric3CircleOutline { get { return Char.ConvertFromUtf32(0xFC81);} }
        public string Numeric4Circle { get { return Char.ConvertFromUtf32(0xFC82);} }
        public string Numeric4CircleOutline { get { return Char.ConvertFromUtf32(0xFC83);} }
        public string Numeric5Circle { get { return Char.ConvertFromUtf32(0xFC84);} }
        public string Numeric5CircleOutline { get { return Char.ConvertFromUtf32(0xFC85);} }
        public string Numeric6Circle { get { return Char.ConvertFromUtf32(0xFC86);} }
        public string Numeric6CircleOutline { get { return Char.ConvertFromUtf32(0xFC87);} }
        public string Numeric7Circle { get { return Char.ConvertFromUtf32(0xFC88);} }
        public string Numeric7CircleOutline { get { return Char.ConvertFromUtf32(0xFC89);} }
        public string Numeric8Circle { get { return Char.ConvertFromUtf32(0xFC8A);} }
        public string Numeric8CircleOutline { get { return Char.ConvertFromUtf32(0xFC8B);} }
        public string Numeric9Circle { get { return Char.ConvertFromUtf32(0xFC8C);} }
        public string Numeric9CircleOutline { get { return Char.ConvertFromUtf32(0xFC8D);} }
        /// <summary>
        /// Numeric9PlusCircle continues the pair pattern after digit 9: 0xFC8E and 0xFC8F for its
        /// outline. This is the same value the digit formula would give for d = 10.
        /// </summary>
        public string Numeric9PlusCircle { get { return Char.ConvertFromUtf32(0xFC8E);} }
        public string Numeric9PlusCircleOutline { get { return Char.ConvertFromUtf32(0xFC8F);} }
        public string Parachute { get { return Char.ConvertFromUtf32(0xFC90);} }
        public string ParachuteOutline { get { return Char.ConvertFromUtf32(0xFC91);} }
        public string PencilOutline { get { return Char.ConvertFromUtf32(0xFC92);} }
        public string PlayNetworkOutline { get { return Char.ConvertFromUtf32(0xFC93);} }
        public string PlaylistMusic { get { return Char.ConvertFromUtf32(0xFC94);} }
        public string PlaylistMusicOutline { get { return Char.ConvertFromUtf32(0xFC95);} }
        public string PlusNetworkOutline { get { return Char.ConvertFromUtf32(0xFC96);} }
        public string PostageStamp { get { return Char.ConvertFromUtf32(0xFC97);} }
        /// <summary>
        /// ProgressAlert and ProgressWrench return 0xFC98 and 0xFC99. They are plain strings,
        /// unrelated to any progress value, and each reads only its own constant.
        /// </summary>
        public string ProgressAlert { get { return Char.ConvertFromUtf32(0xFC98);} }
        public string ProgressWrench { get { return Char.ConvertFromUtf32(0xFC99);} }
        public string RadioAm { get { return Char.ConvertFromUtf32(0xFC9A);} }
        public string RadioFm { get { return Char.ConvertFromUtf32(0xFC9B);} }
        public string Radius { get { return Char.ConvertFromUtf32(0xFC9C);} }
        public string RadiusOutline { get { return Char.ConvertFromUtf32(0xFC9D);} }
        public string RulerSquare { get { return Char.ConvertFromUtf32(0xFC9E);} }
        /// <summary>
        /// Seat, SeatOutline and Seatbelt take 0xFC9F to 0xFCA1. Seatbelt follows SeatOutline
        /// because the names in this run are in alphabetical order.
        /// </summary>
        public string Seat { get { return Char.ConvertFromUtf32(0xFC9F);} }
        public string SeatOutline { get { return Char.ConvertFromUtf32(0xFCA0);} }
        public string Seatbelt { get { return Char.ConvertFromUtf32(0xFCA1);} }
        public string Sheep { get { return Char.ConvertFromUtf32(0xFCA2);} }
        public string ShieldAirplaneOutline { get { return Char.ConvertFromUtf32(0xFCA3);} }
        public string ShieldCheckOutline { get { return Char.ConvertFromUtf32(0xFCA4);} }
        public string ShieldCross { get { return Char.ConvertFromUtf32(0xFCA5);} }
        public string ShieldCrossOutline { get { return Char.ConvertFromUtf32(0xFCA6);} }
        public string ShieldHomeOutline { get { return Char.ConvertFromUtf32(0xFCA7);} }
        public string ShieldLockOutline { get { return Char.ConvertFromUtf32(0xFCA8);} }
        public string SortVariantLock { get { return Char.ConvertFromUtf32(0xFCA9);} }
        public string SortVariantLockOpen { get { return Char.ConvertFromUtf32(0xFCAA);} }
        public string SourceRepository { get { return Char.ConvertFromUtf32(0xFCAB);} }
        public string SourceRepositoryMultiple { get { return Char.ConvertFromUtf32(0xFCAC);} }
        public string Spa { get { return Char.ConvertFromUtf32(0xFCAD);} }
        public string SpaOutline { get { return Char.ConvertFromUtf32(0xFCAE);} }
        public string ToasterOven { get { return Char.ConvertFromUtf32(0xFCAF);} }
        public string TruckCheck { get { return Char.ConvertFromUtf32(0xFCB0);} }
        public string Turnstile { get { return Char.ConvertFromUtf32(0xFCB1);} }
        public string TurnstileOutline { get { return Char.ConvertFromUtf32(0xFCB2);} }
        public string Turtle { get { return Char.ConvertFromUtf32(0xFCB3);} }
        public string UploadNetworkOutline { get { return Char.ConvertFromUtf32(0xFCB4);} }
        public string VibrateOff { get { return Char.ConvertFromUtf32(0xFCB5);} }
        /// <summary>
        /// WatchVibrateOff at 0xFCB6 ends the alphabetical run that began at AccessPointNetworkOff.
        /// The next property restarts at the letter A, so alphabetical order does not hold across
        /// the whole class, only within runs.
        /// </summary>
        public string WatchVibrateOff { get { return Char.ConvertFromUtf32(0xFCB6);} }
        /// <summary>
        /// The arrow circles form four Circle/CircleOutline pairs in the order Down, Left, Right,
        /// Up, from 0xFCB7 to 0xFCBE. For example, ArrowRightCircle is 0xFCB7 + 4 = 0xFCBB.
        /// </summary>
        public string ArrowDownCircle { get { return Char.ConvertFromUtf32(0xFCB7);} }
        public string ArrowDownCircleOutline { get { return Char.ConvertFromUtf32(0xFCB8);} }
        public string ArrowLeftCircle { get { return Char.ConvertFromUtf32(0xFCB9);} }
        public string ArrowLeftCircleOutline { get { return Char.ConvertFromUtf32(0xFCBA);} }
        public string ArrowRightCircle { get { return Char.ConvertFromUtf32(0xFCBB);} }
        public string ArrowRightCircleOutline { get { return Char.ConvertFromUtf32(0xFCBC);} }
        public string ArrowUpCircle { get { return Char.ConvertFromUtf32(0xFCBD);} }
        public string ArrowUpCircleOutline { get { return Char.ConvertFromUtf32(0xFCBE);} }
        /// <summary>
        /// A new alphabetical run starts here with AccountTie at 0xFCBF, one above
        /// ArrowUpCircleOutline. It continues to Zigbee at 0xFD1D. Names that resemble earlier
        /// ones, such as the Account and Alert properties, still have their own distinct code
        /// points.
        /// </summary>
        public string AccountTie { get { return Char.ConvertFromUtf32(0xFCBF);} }
        /// <summary>
        /// AlertBoxOutline, AlertDecagramOutline, AlertOctagonOutline and AlertOctagramOutline take
        /// 0xFCC0 to 0xFCC3. None of them has a plain partner within this run.
        /// </summary>
        public string AlertBoxOutline { get { return Char.ConvertFromUtf32(0xFCC0);} }
        public string AlertDecagramOutline { get { return Char.ConvertFromUtf32(0xFCC1);} }
        public string AlertOctagonOutline { get { return Char.ConvertFromUtf32(0xFCC2);} }
        public string AlertOctagramOutline { get { return Char.ConvertFromUtf32(0xFCC3);} }
        public string Ammunition { get { return Char.ConvertFromUtf32(0xFCC4);} }
        public string ArtistOutline { get { return Char.ConvertFromUtf32(0xFCC5);} }
        public string Beaker { get { return Char.ConvertFromUtf32(0xFCC6);} }
        public string Blender { get { return Char.ConvertFromUtf32(0xFCC7);} }
        public string BloodBag { get { return Char.ConvertFromUtf32(0xFCC8);} }
        public string BolnisiCross { get { return Char.ConvertFromUtf32(0xFCC9);} }
        public string BreadSlice { get { return Char.ConvertFromUtf32(0xFCCA);} }
        public string BreadSliceOutline { get { return Char.ConvertFromUtf32(0xFCCB);} }
        public string BriefcaseAccount { get { return Char.ConvertFromUtf32(0xFCCC);} }
        public string BriefcaseAccountOutline { get { return Char.ConvertFromUtf32(0xFCCD);} }
        public string BrightnessPercent { get { return Char.ConvertFromUtf32(0xFCCE);} }
        public string Bullet { get { return Char.ConvertFromUtf32(0xFCCF);} }
        public string CashRegister { get { return Char.ConvertFromUtf32(0xFCD0);} }
        public string CelticCross { get { return Char.ConvertFromUtf32(0xFCD1);} }
        public string ChristianityOutline { get { return Char.ConvertFromUtf32(0xFCD2);} }
        public string ClipboardAlertOutline { get { return Char.ConvertFromUtf32(0xFCD3);} }
        /// <summary>
        /// The clipboard arrow properties here take 0xFCD4 to 0xFCD6. They are separate from
        /// ClipboardArrowUp and its outline at 0xFC33 and 0xFC34 in the earlier run, so the
        /// properties for one family can be spread across runs.
        /// </summary>
        public string ClipboardArrowLeftOutline { get { return Char.ConvertFromUtf32(0xFCD4);} }
        public string ClipboardArrowRight { get { return Char.ConvertFromUtf32(0xFCD5);} }
        public string ClipboardArrowRightOutline { get { return Char.ConvertFromUtf32(0xFCD6);} }
        public string ContentSaveEdit { get { return Char.ConvertFromUtf32(0xFCD7);} }
        public string ContentSaveEditOutline { get { return Char.ConvertFromUtf32(0xFCD8);} }
        public string CursorDefaultClick { get { return Char.ConvertFromUtf32(0xFCD9);} }
        public string CursorDefaultClickOutline { get { return Char.ConvertFromUtf32(0xFCDA);} }
        public string DatabaseRefresh { get { return Char.ConvertFromUtf32(0xFCDB);} }
        public string DatabaseRemove { get { return Char.ConvertFromUtf32(0xFCDC);} }
        public string DatabaseSettings { get { return Char.ConvertFromUtf32(0xFCDD);} }
        public string DramaMasks { get { return Char.ConvertFromUtf32(0xFCDE);} }
        public string EmailBox { get { return Char.ConvertFromUtf32(0xFCDF);} }
        public string EyeCheck { get { return Char.ConvertFromUtf32(0xFCE0);} }
        public string EyeCheckOutline { get { return Char.ConvertFromUtf32(0xFCE1);} }
        /// <summary>
        /// The digits in FastForward30, and in Rewind10 below, are part of the property name only.
        /// The getter returns a single character, 0xFCE2 here, not a number or a duration.
        /// </summary>
        public string FastForward30 { get { return Char.ConvertFromUtf32(0xFCE2);} }
        public string Flickr { get { return Char.ConvertFromUtf32(0xFCE3);} }
        public string FlowerPoppy { get { return Char.ConvertFromUtf32(0xFCE4);} }
        public string FolderPound { get { return Char.ConvertFromUtf32(0xFCE5);} }
        public string FolderPoundOutline { get { return Char.ConvertFromUtf32(0xFCE6);} }
        public string FolderSync { get { return Char.ConvertFromUtf32(0xFCE7);} }
        public string FolderSyncOutline { get { return Char.ConvertFromUtf32(0xFCE8);} }
        public string FormatListNumberedRtl { get { return Char.ConvertFromUtf32(0xFCE9);} }
        /// <summary>
        /// The three FormatTextWrapping properties (Clip, Overflow, Wrap) are consecutive at 0xFCEA
        /// to 0xFCEC. Choosing among them is left to the caller, because no property here selects
        /// one.
        /// </summary>
        public string FormatTextWrappingClip { get { return Char.ConvertFromUtf32(0xFCEA);} }
        public string FormatTextWrappingOverflow { get { return Char.ConvertFromUtf32(0xFCEB);} }
        public string FormatTextWrappingWrap { get { return Char.ConvertFromUtf32(0xFCEC);} }
        public string FormatTextbox { get { return Char.ConvertFromUtf32(0xFCED);} }
        public string FountainPen { get { return Char.ConvertFromUtf32(0xFCEE);} }
        public string FountainPenTip { get { return Char.ConvertFromUtf32(0xFCEF);} }
        public string HeartBrokenOutline { get { return Char.ConvertFromUtf32(0xFCF0);} }
        public string HomeCity { get { return Char.ConvertFromUtf32(0xFCF1);} }
        public string HomeCityOutline { get { return Char.ConvertFromUtf32(0xFCF2);} }
        public string Hubspot { get { return Char.ConvertFromUtf32(0xFCF3);} }
        public string LibraryMovie { get { return Char.ConvertFromUtf32(0xFCF4);} }
        public string LibraryVideo { get { return Char.ConvertFromUtf32(0xFCF5);} }
        public string LinkBox { get { return Char.ConvertFromUtf32(0xFCF6);} }
        public string LinkBoxOutline { get { return Char.ConvertFromUtf32(0xFCF7);} }
        public string LinkBoxVariant { get { return Char.ConvertFromUtf32(0xFCF8);} }
        public string LinkBoxVariantOutline { get { return Char.ConvertFromUtf32(0xFCF9);} }
        public string MapClock { get { return Char.ConvertFromUtf32(0xFCFA);} }
        public string MapClockOutline { get { return Char.ConvertFromUtf32(0xFCFB);} }
        public string MapMarkerPath { get { return Char.ConvertFromUtf32(0xFCFC);} }
        public string MotherNurse { get { return Char.ConvertFromUtf32(0xFCFD);} }
        public string Outlook { get { return Char.ConvertFromUtf32(0xFCFE);} }
        public string PerspectiveLess { get { return Char.ConvertFromUtf32(0xFCFF);} }
        public string PerspectiveMore { get { return Char.ConvertFromUtf32(0xFD00);} }
        /// <summary>
        /// Podium and its Bronze, Gold and Silver variants take 0xFD01 to 0xFD04. The variants are
        /// ordered by name, so Gold (0xFD03) comes between Bronze and Silver.
        /// </summary>
        public string Podium { get { return Char.ConvertFromUtf32(0xFD01);} }
        public string PodiumBronze { get { return Char.ConvertFromUtf32(0xFD02);} }
        public string PodiumGold { get { return Char.ConvertFromUtf32(0xFD03);} }
        public string PodiumSilver { get { return Char.ConvertFromUtf32(0xFD04);} }
        public string Quora { get { return Char.ConvertFromUtf32(0xFD05);} }
        public string Rewind10 { get { return Char.ConvertFromUtf32(0xFD06);} }
        public string RollerSkate { get { return Char.ConvertFromUtf32(0xFD07);} }
        public string Rollerblade { get { return Char.ConvertFromUtf32(0xFD08);} }
        public string Ruby { get { return Char.ConvertFromUtf32(0xFD09);} }
        public string Sack { get { return Char.ConvertFromUtf32(0xFD0A);} }
        public string SackPercent { get { return Char.ConvertFromUtf32(0xFD0B);} }
        public string SafetyGoggles { get { return Char.ConvertFromUtf32(0xFD0C);} }
        public string SelectColor { get { return Char.ConvertFromUtf32(0xFD0D);} }
        public string SelectionEllipse { get { return Char.ConvertFromUtf32(0xFD0E);} }
        public string ShieldLinkVariant { get { return Char.ConvertFromUtf32(0xFD0F);} }
        public string ShieldLinkVariantOutline { get { return Char.ConvertFromUtf32(0xFD10);} }
        public string Skate { get { return Char.ConvertFromUtf32(0xFD11);} }
        /// <summary>
        /// SkewLess (0xFD12) and SkewMore (0xFD13), like PerspectiveLess and PerspectiveMore above,
        /// are independent strings. Neither one changes any value; reading them has no effect
        /// beyond building the string.
        /// </summary>
        public string SkewLess { get { return Char.ConvertFromUtf32(0xFD12);} }
        public string SkewMore { get { return Char.ConvertFromUtf32(0xFD13);} }
        public string SpeakerMultiple { get { return Char.ConvertFromUtf32(0xFD14);} }
        public string Stamper { get { return Char.ConvertFromUtf32(0xFD15);} }
        public string Tank { get { return Char.ConvertFromUtf32(0xFD16);} }
        public string Tortoise { get { return Char.ConvertFromUtf32(0xFD17);} }
        public string TransitConnection { get { return Char.ConvertFromUtf32(0xFD18);} }
        public string TransitConnectionVariant { get { return Char.ConvertFromUtf32(0xFD19);} }
        public string TransmissionTower { get { return Char.ConvertFromUtf32(0xFD1A);} }
        public string WeightGram { get { return Char.ConvertFromUtf32(0xFD1B);} }
        public string YoutubeSubscription { get { return Char.ConvertFromUtf32(0xFD1C);} }
        /// <summary>
        /// Zigbee at 0xFD1D ends the second alphabetical run. The next property starts the names
        /// again at the letter A, with the next code point.
        /// </summary>
        public string Zigbee { get { return Char.ConvertFromUtf32(0xFD1D);} }
        /// <summary>
        /// The third alphabetical run starts here at 0xFD1E and ends at the last property. It has
        /// thirteen values, 0xFD1E to 0xFD2A.
        /// </summary>
        public string Adchoices { get { return Char.ConvertFromUtf32(0xFD1E);} }
        public string AirFilter { get { return Char.ConvertFromUtf32(0xFD1F);} }
        public string AirPurifier { get { return Char.ConvertFromUtf32(0xFD20);} }
        public string AndroidMessages { get { return Char.ConvertFromUtf32(0xFD21);} }
        public string AppsBox { get { return Char.ConvertFromUtf32(0xFD22);} }
        public string Atm { get { return Char.ConvertFromUtf32(0xFD23);} }
        /// <summary>
        /// The Axis properties take 0xFD24 to 0xFD2A. Axis and AxisArrow precede their Lock
        /// variants because the names in this run are in alphabetical order.
        /// </summary>
        public string Axis { get { return Char.ConvertFromUtf32(0xFD24);} }
        public string AxisArrow { get { return Char.ConvertFromUtf32(0xFD25);} }
        public string AxisArrowLock { get { return Char.ConvertFromUtf32(0xFD26);} }
        public string AxisLock { get { return Char.ConvertFromUtf32(0xFD27);} }
        public string AxisXArrow { get { return Char.ConvertFromUtf32(0xFD28);} }
        public string AxisXArrowLock { get { return Char.ConvertFromUtf32(0xFD29);} }
        /// <summary>
        /// AxisXRotateClockwise returns 0xFD2A, the highest code point here, 174 steps above
        /// Numeric1Circle at 0xFC7C. A property added after it that keeps the strict one-step rise
        /// would take 0xFD2B. Any value from 0x10000 up would give a two-char surrogate pair rather
        /// than a one-char string.
        /// </summary>
        public string AxisXRotateClockwise { get { return Char.ConvertFromUtf32(0xFD2A);} }


    }
}
