/*
 * Turns fixed code points into named icon glyph strings. Each getter takes one UTF-16 code unit
 * from 0xF9E4 up to 0xFB98 and returns it as a new one-character string. No member reads or writes
 * any field, so the getters can be called in any order, on any instance and any number of times,
 * and each read gives an equal string. Codes rise by one from each property to the next in file
 * order, with a single skipped value between Lyft and Resistor. Callers get a glyph by reading its
 * property by name instead of writing the escape themselves.
 */
namespace Obbezo.Xam.SM.Models.Tools
{
    public partial class MaterialIcons
    {
        public string CommentPlus                           {
            get{
                char c = '\uf9e4';
                // ToString builds a string object on each read. Two reads of the same property
                // compare equal with == or Equals, because C# string equality compares contents,
                // but code should not rely on them being one reference.
                return c.ToString();
            }
        }

        /// <summary>
        /// Each code is one more than the code of the property above it. CurrencyPhp is 0xF9E5, one
        /// past CommentPlus at 0xF9E4. Counting properties from 0 at CommentPlus, position p has
        /// code 0xF9E4 + p up to Lyft, and 0xF9E5 + p from Resistor on.
        /// </summary>
        public string CurrencyPhp                           {
            get{
                char c = '\uf9e5';
                return c.ToString();
            }
        }

        /// <summary>
        /// These are instance properties, so a caller needs an object of this class to read them.
        /// They touch no instance data, so every object returns the same glyph for the same name.
        /// </summary>
        public string DeleteOutline                         {
            get{
                char c = '\uf9e6';
                return c.ToString();
            }
        }

        public string DesktopMacDashboard                   {
            get{
                char c = '\uf9e7';
                return c.ToString();
            }
        }

        public string DownloadMultiple                      {
            get{
                char c = '\uf9e8';
                return c.ToString();
            }
        }

        public string EightTrack                            {
            get{
                char c = '\uf9e9';
                return c.ToString();
            }
        }

        /// <summary>
        /// EmailPlus (0xF9EA) and EmailPlusOutline (0xF9EB) sit on adjacent codes. Many filled and
        /// outline variants here are paired only by position in this way. Neither value is computed
        /// from the other, so changing one escape leaves its partner unchanged.
        /// </summary>
        public string EmailPlus                             {
            get{
                char c = '\uf9ea';
                return c.ToString();
            }
        }

        public string EmailPlusOutline                      {
            get{
                char c = '\uf9eb';
                return c.ToString();
            }
        }

        /// <summary>
        /// FileDocumentBoxOutline is 0xF9EC and FileDocumentOutline is 0xF9ED. The longer name
        /// comes first because the entries follow code order, and the names only roughly follow
        /// alphabetical order.
        /// </summary>
        public string FileDocumentBoxOutline                {
            get{
                char c = '\uf9ec';
                return c.ToString();
            }
        }

        public string FileDocumentOutline                   {
            get{
                char c = '\uf9ed';
                return c.ToString();
            }
        }

        public string FloppyVariant                         {
            get{
                char c = '\uf9ee';
                return c.ToString();
            }
        }

        public string FlowerOutline                         {
            get{
                char c = '\uf9ef';
                return c.ToString();
            }
        }

        /// <summary>
        /// FlowerTulip is 0xF9F0 and FlowerTulipOutline is 0xF9F1. Code that toggles between the
        /// two could add or subtract 1, but only because these two escapes happen to be neighbours.
        /// </summary>
        public string FlowerTulip                           {
            get{
                char c = '\uf9f0';
                return c.ToString();
            }
        }

        public string FlowerTulipOutline                    {
            get{
                char c = '\uf9f1';
                return c.ToString();
            }
        }

        /// <summary>
        /// The decrease and increase variants are 0xF9F2 and 0xF9F3. A size stepper that needs both
        /// reads two separate properties; nothing ties their values together beyond the literals.
        /// </summary>
        public string FormatFontSizeDecrease                {
            get{
                char c = '\uf9f2';
                return c.ToString();
            }
        }

        public string FormatFontSizeIncrease                {
            get{
                char c = '\uf9f3';
                return c.ToString();
            }
        }

        public string GhostOff                              {
            get{
                char c = '\uf9f4';
                return c.ToString();
            }
        }

        public string GoogleLens                            {
            get{
                char c = '\uf9f5';
                return c.ToString();
            }
        }

        public string GoogleSpreadsheet                     {
            get{
                char c = '\uf9f6';
                return c.ToString();
            }
        }

        public string ImageMove                             {
            get{
                char c = '\uf9f7';
                return c.ToString();
            }
        }

        /// <summary>
        /// KeyboardSettings at 0xF9F8 and its outline at 0xF9F9 follow the same plus-one pairing as
        /// the email pair above.
        /// </summary>
        public string KeyboardSettings                      {
            get{
                char c = '\uf9f8';
                return c.ToString();
            }
        }

        public string KeyboardSettingsOutline               {
            get{
                char c = '\uf9f9';
                return c.ToString();
            }
        }

        /// <summary>
        /// Knife (0xF9FA) and KnifeMilitary (0xF9FB) are distinct glyphs. The second is not a
        /// styled form of the first, even though their codes are adjacent.
        /// </summary>
        public string Knife                                 {
            get{
                char c = '\uf9fa';
                return c.ToString();
            }
        }

        public string KnifeMilitary                         {
            get{
                char c = '\uf9fb';
                return c.ToString();
            }
        }

        /// <summary>
        /// LayersOffOutline (0xF9FC) comes before LayersOutline (0xF9FD). The code order decides
        /// which appears first, not which name is shorter.
        /// </summary>
        public string LayersOffOutline                      {
            get{
                char c = '\uf9fc';
                return c.ToString();
            }
        }

        public string LayersOutline                         {
            get{
                char c = '\uf9fd';
                return c.ToString();
            }
        }

        public string Lighthouse                            {
            get{
                char c = '\uf9fe';
                return c.ToString();
            }
        }

        /// <summary>
        /// LighthouseOn is 0xF9FF and the next property, MapLegend, is 0xFA00. The step is still
        /// one, but the third hex digit rolls from 9 to A. That is easy to mistype when editing
        /// escapes by hand.
        /// </summary>
        public string LighthouseOn                          {
            get{
                char c = '\uf9ff';
                return c.ToString();
            }
        }

        public string MapLegend                             {
            get{
                char c = '\ufa00';
                return c.ToString();
            }
        }

        /// <summary>
        /// The left and right outline menus are 0xFA01 and 0xFA02. A direction flag can choose
        /// between them, but each value still comes from its own literal.
        /// </summary>
        public string MenuLeftOutline                       {
            get{
                char c = '\ufa01';
                return c.ToString();
            }
        }

        public string MenuRightOutline                      {
            get{
                char c = '\ufa02';
                return c.ToString();
            }
        }

        public string MessageAlertOutline                   {
            get{
                char c = '\ufa03';
                return c.ToString();
            }
        }

        public string MiniSd                                {
            get{
                char c = '\ufa04';
                return c.ToString();
            }
        }

        public string Minidisc                              {
            get{
                char c = '\ufa05';
                return c.ToString();
            }
        }

        public string MonitorDashboard                      {
            get{
                char c = '\ufa06';
                return c.ToString();
            }
        }

        public string Pirate                                {
            get{
                char c = '\ufa07';
                return c.ToString();
            }
        }

        public string PokemonGo                             {
            get{
                char c = '\ufa08';
                return c.ToString();
            }
        }

        public string Powershell                            {
            get{
                char c = '\ufa09';
                return c.ToString();
            }
        }

        public string PrinterWireless                       {
            get{
                char c = '\ufa0a';
                return c.ToString();
            }
        }

        /// <summary>
        /// QualityLow is 0xFA0B and QualityMedium is 0xFA0C. Only these two quality levels are
        /// exposed as properties in this run.
        /// </summary>
        public string QualityLow                            {
            get{
                char c = '\ufa0b';
                return c.ToString();
            }
        }

        public string QualityMedium                         {
            get{
                char c = '\ufa0c';
                return c.ToString();
            }
        }

        /// <summary>
        /// ReflectHorizontal (0xFA0D) and ReflectVertical (0xFA0E) are adjacent. Horizontal comes
        /// first in both name order and code order.
        /// </summary>
        public string ReflectHorizontal                     {
            get{
                char c = '\ufa0d';
                return c.ToString();
            }
        }

        public string ReflectVertical                       {
            get{
                char c = '\ufa0e';
                return c.ToString();
            }
        }

        /// <summary>
        /// RhombusMedium 0xFA0F and RhombusSplit 0xFA10 share a prefix. The carry from F to 10 in
        /// the last two digits is again a plain step of one.
        /// </summary>
        public string RhombusMedium                         {
            get{
                char c = '\ufa0f';
                return c.ToString();
            }
        }

        public string RhombusSplit                          {
            get{
                char c = '\ufa10';
                return c.ToString();
            }
        }

        public string ShieldAccountOutline                  {
            get{
                char c = '\ufa11';
                return c.ToString();
            }
        }

        /// <summary>
        /// SquareMedium (0xFA12), SquareMediumOutline (0xFA13) and SquareSmall (0xFA14) form a run
        /// of three. A size picker using them must map medium to 0xFA12 and small to 0xFA14,
        /// skipping the outline between them.
        /// </summary>
        public string SquareMedium                          {
            get{
                char c = '\ufa12';
                return c.ToString();
            }
        }

        public string SquareMediumOutline                   {
            get{
                char c = '\ufa13';
                return c.ToString();
            }
        }

        public string SquareSmall                           {
            get{
                char c = '\ufa14';
                return c.ToString();
            }
        }

        /// <summary>
        /// Subtitles 0xFA15 and SubtitlesOutline 0xFA16 follow the filled-then-outline order used
        /// by most pairs in this file.
        /// </summary>
        public string Subtitles                             {
            get{
                char c = '\ufa15';
                return c.ToString();
            }
        }

        public string SubtitlesOutline                      {
            get{
                char c = '\ufa16';
                return c.ToString();
            }
        }

        public string TableBorder                           {
            get{
                char c = '\ufa17';
                return c.ToString();
            }
        }

        /// <summary>
        /// ToggleSwitchOffOutline is 0xFA18 and ToggleSwitchOutline is 0xFA19. The off state comes
        /// first, so an on/off toggle maps false to 0xFA18 and true to 0xFA19.
        /// </summary>
        public string ToggleSwitchOffOutline                {
            get{
                char c = '\ufa18';
                return c.ToString();
            }
        }

        public string ToggleSwitchOutline                   {
            get{
                char c = '\ufa19';
                return c.ToString();
            }
        }

        public string Vhs                                   {
            get{
                char c = '\ufa1a';
                return c.ToString();
            }
        }

        public string VideoVintage                          {
            get{
                char c = '\ufa1b';
                return c.ToString();
            }
        }

        public string ViewDashboardOutline                  {
            get{
                char c = '\ufa1c';
                return c.ToString();
            }
        }

        public string VisualStudioCode                      {
            get{
                char c = '\ufa1d';
                return c.ToString();
            }
        }

        /// <summary>
        /// Vote (0xFA1E) and VoteOutline (0xFA1F) are another filled and outline pair one code
        /// apart.
        /// </summary>
        public string Vote                                  {
            get{
                char c = '\ufa1e';
                return c.ToString();
            }
        }

        public string VoteOutline                           {
            get{
                char c = '\ufa1f';
                return c.ToString();
            }
        }

        public string WindowsClassic                        {
            get{
                char c = '\ufa20';
                return c.ToString();
            }
        }

        public string XboxControllerBatteryCharging         {
            get{
                char c = '\ufa21';
                return c.ToString();
            }
        }

        /// <summary>
        /// ZipDisk at 0xFA22 ends the first run of names. The next property starts again at the
        /// letter A with the next code.
        /// </summary>
        public string ZipDisk                               {
            get{
                char c = '\ufa22';
                return c.ToString();
            }
        }

        /// <summary>
        /// Names restart at A here while codes keep rising. The order is by code point, and names
        /// are only largely alphabetical within each run. Finding a property by name therefore
        /// means searching the whole class, not bisecting it alphabetically.
        /// </summary>
        public string AspectRatio                           {
            get{
                char c = '\ufa23';
                return c.ToString();
            }
        }

        public string Babel                                 {
            get{
                char c = '\ufa24';
                return c.ToString();
            }
        }

        public string Balloon                               {
            get{
                char c = '\ufa25';
                return c.ToString();
            }
        }

        /// <summary>
        /// BankTransfer, BankTransferIn and BankTransferOut are 0xFA26, 0xFA27 and 0xFA28. A
        /// direction of none, in or out maps to base + 0, + 1 or + 2.
        /// </summary>
        public string BankTransfer                          {
            get{
                char c = '\ufa26';
                return c.ToString();
            }
        }

        public string BankTransferIn                        {
            get{
                char c = '\ufa27';
                return c.ToString();
            }
        }

        public string BankTransferOut                       {
            get{
                char c = '\ufa28';
                return c.ToString();
            }
        }

        /// <summary>
        /// The four briefcase actions run from 0xFA29 to 0xFA2C in the order minus, plus, remove,
        /// search. BriefcaseEdit is not among them; it sits at 0xFA97.
        /// </summary>
        public string BriefcaseMinus                        {
            get{
                char c = '\ufa29';
                return c.ToString();
            }
        }

        public string BriefcasePlus                         {
            get{
                char c = '\ufa2a';
                return c.ToString();
            }
        }

        public string BriefcaseRemove                       {
            get{
                char c = '\ufa2b';
                return c.ToString();
            }
        }

        public string BriefcaseSearch                       {
            get{
                char c = '\ufa2c';
                return c.ToString();
            }
        }

        /// <summary>
        /// BugCheck (0xFA2D), BugCheckOutline (0xFA2E) and BugOutline (0xFA2F) are consecutive. The
        /// plain outline comes after the check pair, so "outline = base + 1" holds only within the
        /// check pair.
        /// </summary>
        public string BugCheck                              {
            get{
                char c = '\ufa2d';
                return c.ToString();
            }
        }

        public string BugCheckOutline                       {
            get{
                char c = '\ufa2e';
                return c.ToString();
            }
        }

        public string BugOutline                            {
            get{
                char c = '\ufa2f';
                return c.ToString();
            }
        }

        public string CalendarAlert                         {
            get{
                char c = '\ufa30';
                return c.ToString();
            }
        }

        public string CalendarMultiselect                   {
            get{
                char c = '\ufa31';
                return c.ToString();
            }
        }

        /// <summary>
        /// CalendarWeek is 0xFA32 and CalendarWeekBegin is 0xFA33. They are two separate glyphs,
        /// not a pair that differs only in style.
        /// </summary>
        public string CalendarWeek                          {
            get{
                char c = '\ufa32';
                return c.ToString();
            }
        }

        public string CalendarWeekBegin                     {
            get{
                char c = '\ufa33';
                return c.ToString();
            }
        }

        public string CellphoneScreenshot                   {
            get{
                char c = '\ufa34';
                return c.ToString();
            }
        }

        /// <summary>
        /// CityVariant 0xFA35 and CityVariantOutline 0xFA36 keep the filled-then-outline order.
        /// </summary>
        public string CityVariant                           {
            get{
                char c = '\ufa35';
                return c.ToString();
            }
        }

        public string CityVariantOutline                    {
            get{
                char c = '\ufa36';
                return c.ToString();
            }
        }

        public string ClipboardTextOutline                  {
            get{
                char c = '\ufa37';
                return c.ToString();
            }
        }

        public string CloudQuestion                         {
            get{
                char c = '\ufa38';
                return c.ToString();
            }
        }

        /// <summary>
        /// The four comment variants run 0xFA39 to 0xFA3C in the order eye, eye outline, search,
        /// search outline. The code is 0xFA39 + 2*k + (outline ? 1 : 0), with k = 0 for eye and 1
        /// for search. For example, search outline is 0xFA39 + 2 + 1 = 0xFA3C.
        /// </summary>
        public string CommentEye                            {
            get{
                char c = '\ufa39';
                return c.ToString();
            }
        }

        public string CommentEyeOutline                     {
            get{
                char c = '\ufa3a';
                return c.ToString();
            }
        }

        public string CommentSearch                         {
            get{
                char c = '\ufa3b';
                return c.ToString();
            }
        }

        public string CommentSearchOutline                  {
            get{
                char c = '\ufa3c';
                return c.ToString();
            }
        }

        /// <summary>
        /// Contain, ContainEnd and ContainStart are 0xFA3D, 0xFA3E and 0xFA3F. End comes before
        /// Start here, so an alignment enum in start, end order cannot index them directly.
        /// </summary>
        public string Contain                               {
            get{
                char c = '\ufa3d';
                return c.ToString();
            }
        }

        public string ContainEnd                            {
            get{
                char c = '\ufa3e';
                return c.ToString();
            }
        }

        public string ContainStart                          {
            get{
                char c = '\ufa3f';
                return c.ToString();
            }
        }

        public string Dlna                                  {
            get{
                char c = '\ufa40';
                return c.ToString();
            }
        }

        public string Doctor                                {
            get{
                char c = '\ufa41';
                return c.ToString();
            }
        }

        /// <summary>
        /// Dog is 0xFA42 and DogSide is 0xFA43. DogService is far from them at 0xFAAC, because it
        /// belongs to a later run of names.
        /// </summary>
        public string Dog                                   {
            get{
                char c = '\ufa42';
                return c.ToString();
            }
        }

        public string DogSide                               {
            get{
                char c = '\ufa43';
                return c.ToString();
            }
        }

        public string EarHearingOff                         {
            get{
                char c = '\ufa44';
                return c.ToString();
            }
        }

        /// <summary>
        /// EngineOff 0xFA45 and EngineOffOutline 0xFA46 follow the usual plus-one outline pairing.
        /// </summary>
        public string EngineOff                             {
            get{
                char c = '\ufa45';
                return c.ToString();
            }
        }

        public string EngineOffOutline                      {
            get{
                char c = '\ufa46';
                return c.ToString();
            }
        }

        public string ExitRun                               {
            get{
                char c = '\ufa47';
                return c.ToString();
            }
        }

        /// <summary>
        /// Three filled and outline pairs follow in a row: FeatureSearch at 0xFA48/49, FileAlert at
        /// 0xFA4A/4B and FileUpload at 0xFA4C/4D. Within each pair the outline is the even-plus-one
        /// code.
        /// </summary>
        public string FeatureSearch                         {
            get{
                char c = '\ufa48';
                return c.ToString();
            }
        }

        public string FeatureSearchOutline                  {
            get{
                char c = '\ufa49';
                return c.ToString();
            }
        }

        public string FileAlert                             {
            get{
                char c = '\ufa4a';
                return c.ToString();
            }
        }

        public string FileAlertOutline                      {
            get{
                char c = '\ufa4b';
                return c.ToString();
            }
        }

        public string FileUpload                            {
            get{
                char c = '\ufa4c';
                return c.ToString();
            }
        }

        public string FileUploadOutline                     {
            get{
                char c = '\ufa4d';
                return c.ToString();
            }
        }

        /// <summary>
        /// Hand (0xFA4E), HandOkay (0xFA4F), HandPeace (0xFA50) and HandPeaceVariant (0xFA51) come
        /// first. The pointing set follows as Down, Left, Up at 0xFA52 to 0xFA54.
        /// </summary>
        public string Hand                                  {
            get{
                char c = '\ufa4e';
                return c.ToString();
            }
        }

        public string HandOkay                              {
            get{
                char c = '\ufa4f';
                return c.ToString();
            }
        }

        public string HandPeace                             {
            get{
                char c = '\ufa50';
                return c.ToString();
            }
        }

        public string HandPeaceVariant                      {
            get{
                char c = '\ufa51';
                return c.ToString();
            }
        }

        /// <summary>
        /// The pointing hands are ordered Down 0xFA52, Left 0xFA53, Up 0xFA54. Code that maps a
        /// direction must use these three names as written; a computed offset from Down gives Left
        /// at +1 and Up at +2.
        /// </summary>
        public string HandPointingDown                      {
            get{
                char c = '\ufa52';
                return c.ToString();
            }
        }

        public string HandPointingLeft                      {
            get{
                char c = '\ufa53';
                return c.ToString();
            }
        }

        public string HandPointingUp                        {
            get{
                char c = '\ufa54';
                return c.ToString();
            }
        }

        /// <summary>
        /// HeartMultiple 0xFA55 and HeartMultipleOutline 0xFA56 are adjacent and follow the usual
        /// outline pairing.
        /// </summary>
        public string HeartMultiple                         {
            get{
                char c = '\ufa55';
                return c.ToString();
            }
        }

        public string HeartMultipleOutline                  {
            get{
                char c = '\ufa56';
                return c.ToString();
            }
        }

        public string Horseshoe                             {
            get{
                char c = '\ufa57';
                return c.ToString();
            }
        }

        /// <summary>
        /// The six human pair glyphs run from 0xFA58 to 0xFA5D. The first three start with Female
        /// and the last three with Male, each ordered by the second word. For example,
        /// HumanMaleGirl is the fifth, at 0xFA58 + 4 = 0xFA5C.
        /// </summary>
        public string HumanFemaleBoy                        {
            get{
                char c = '\ufa58';
                return c.ToString();
            }
        }

        public string HumanFemaleFemale                     {
            get{
                char c = '\ufa59';
                return c.ToString();
            }
        }

        public string HumanFemaleGirl                       {
            get{
                char c = '\ufa5a';
                return c.ToString();
            }
        }

        public string HumanMaleBoy                          {
            get{
                char c = '\ufa5b';
                return c.ToString();
            }
        }

        public string HumanMaleGirl                         {
            get{
                char c = '\ufa5c';
                return c.ToString();
            }
        }

        public string HumanMaleMale                         {
            get{
                char c = '\ufa5d';
                return c.ToString();
            }
        }

        /// <summary>
        /// Ip is 0xFA5E and IpNetwork is 0xFA5F, one code apart.
        /// </summary>
        public string Ip                                    {
            get{
                char c = '\ufa5e';
                return c.ToString();
            }
        }

        public string IpNetwork                             {
            get{
                char c = '\ufa5f';
                return c.ToString();
            }
        }

        public string Litecoin                              {
            get{
                char c = '\ufa60';
                return c.ToString();
            }
        }

        /// <summary>
        /// MagnifyMinusCursor 0xFA61 and MagnifyPlusCursor 0xFA62 let a zoom-out or zoom-in state
        /// map to base + 0 or + 1.
        /// </summary>
        public string MagnifyMinusCursor                    {
            get{
                char c = '\ufa61';
                return c.ToString();
            }
        }

        public string MagnifyPlusCursor                     {
            get{
                char c = '\ufa62';
                return c.ToString();
            }
        }

        /// <summary>
        /// MenuSwap 0xFA63 and MenuSwapOutline 0xFA64 keep the filled-then-outline pairing.
        /// </summary>
        public string MenuSwap                              {
            get{
                char c = '\ufa63';
                return c.ToString();
            }
        }

        public string MenuSwapOutline                       {
            get{
                char c = '\ufa64';
                return c.ToString();
            }
        }

        public string PuzzleOutline                         {
            get{
                char c = '\ufa65';
                return c.ToString();
            }
        }

        public string RegisteredTrademark                   {
            get{
                char c = '\ufa66';
                return c.ToString();
            }
        }

        public string Resize                                {
            get{
                char c = '\ufa67';
                return c.ToString();
            }
        }

        public string RouterWirelessSettings                {
            get{
                char c = '\ufa68';
                return c.ToString();
            }
        }

        public string Safe                                  {
            get{
                char c = '\ufa69';
                return c.ToString();
            }
        }

        public string ScissorsCutting                       {
            get{
                char c = '\ufa6a';
                return c.ToString();
            }
        }

        /// <summary>
        /// SelectDrag (0xFA6B) and SelectionDrag (0xFA6C) have near-identical names but are
        /// distinct codes. A typo between them compiles and silently shows the other glyph.
        /// </summary>
        public string SelectDrag                            {
            get{
                char c = '\ufa6b';
                return c.ToString();
            }
        }

        public string SelectionDrag                         {
            get{
                char c = '\ufa6c';
                return c.ToString();
            }
        }

        public string SettingsHelper                        {
            get{
                char c = '\ufa6d';
                return c.ToString();
            }
        }

        public string Signal5g                              {
            get{
                char c = '\ufa6e';
                return c.ToString();
            }
        }

        public string SilverwareForkKnife                   {
            get{
                char c = '\ufa6f';
                return c.ToString();
            }
        }

        public string Smog                                  {
            get{
                char c = '\ufa70';
                return c.ToString();
            }
        }

        public string SolarPower                            {
            get{
                char c = '\ufa71';
                return c.ToString();
            }
        }

        /// <summary>
        /// StarBox and StarBoxOutline are 0xFA72 and 0xFA73. TablePlus and TableRemove follow at
        /// 0xFA74 and 0xFA75.
        /// </summary>
        public string StarBox                               {
            get{
                char c = '\ufa72';
                return c.ToString();
            }
        }

        public string StarBoxOutline                        {
            get{
                char c = '\ufa73';
                return c.ToString();
            }
        }

        public string TablePlus                             {
            get{
                char c = '\ufa74';
                return c.ToString();
            }
        }

        public string TableRemove                           {
            get{
                char c = '\ufa75';
                return c.ToString();
            }
        }

        public string TargetVariant                         {
            get{
                char c = '\ufa76';
                return c.ToString();
            }
        }

        public string Trademark                             {
            get{
                char c = '\ufa77';
                return c.ToString();
            }
        }

        /// <summary>
        /// TrashCan 0xFA78 and TrashCanOutline 0xFA79 are followed by the two T-shirt cuts at
        /// 0xFA7A and 0xFA7B.
        /// </summary>
        public string TrashCan                              {
            get{
                char c = '\ufa78';
                return c.ToString();
            }
        }

        public string TrashCanOutline                       {
            get{
                char c = '\ufa79';
                return c.ToString();
            }
        }

        public string TshirtCrew                            {
            get{
                char c = '\ufa7a';
                return c.ToString();
            }
        }

        public string TshirtV                               {
            get{
                char c = '\ufa7b';
                return c.ToString();
            }
        }

        /// <summary>
        /// The twelve zodiac signs are in alphabetical order from 0xFA7C. For sign index i
        /// (Aquarius 0 through Virgo 11) the code is 0xFA7C + i. For example, Leo is index 5, so
        /// 0xFA7C + 5 = 0xFA81, which matches ZodiacLeo. An index outside 0 to 11 would reach
        /// AccountChild at 0xFA88 or a property before Aquarius.
        /// </summary>
        public string ZodiacAquarius                        {
            get{
                char c = '\ufa7c';
                return c.ToString();
            }
        }

        public string ZodiacAries                           {
            get{
                char c = '\ufa7d';
                return c.ToString();
            }
        }

        public string ZodiacCancer                          {
            get{
                char c = '\ufa7e';
                return c.ToString();
            }
        }

        public string ZodiacCapricorn                       {
            get{
                char c = '\ufa7f';
                return c.ToString();
            }
        }

        public string ZodiacGemini                          {
            get{
                char c = '\ufa80';
                return c.ToString();
            }
        }

        public string ZodiacLeo                             {
            get{
                char c = '\ufa81';
                return c.ToString();
            }
        }

        public string ZodiacLibra                           {
            get{
                char c = '\ufa82';
                return c.ToString();
            }
        }

        public string ZodiacPisces                          {
            get{
                char c = '\ufa83';
                return c.ToString();
            }
        }

        public string ZodiacSagittarius                     {
            get{
                char c = '\ufa84';
                return c.ToString();
            }
        }

        public string ZodiacScorpio                         {
            get{
                char c = '\ufa85';
                return c.ToString();
            }
        }

        public string ZodiacTaurus                          {
            get{
                char c = '\ufa86';
                return c.ToString();
            }
        }

        /// <summary>
        /// ZodiacVirgo at 0xFA87 is the last sign. AccountChild at the next code starts a new run
        /// of names at A.
        /// </summary>
        public string ZodiacVirgo                           {
            get{
                char c = '\ufa87';
                return c.ToString();
            }
        }

        /// <summary>
        /// Another restart at A. AccountChild 0xFA88 and AccountChildCircle 0xFA89 are followed by
        /// the supervisor pair at 0xFA8A and 0xFA8B, each plain then circle.
        /// </summary>
        public string AccountChild                          {
            get{
                char c = '\ufa88';
                return c.ToString();
            }
        }

        public string AccountChildCircle                    {
            get{
                char c = '\ufa89';
                return c.ToString();
            }
        }

        public string AccountSupervisor                     {
            get{
                char c = '\ufa8a';
                return c.ToString();
            }
        }

        public string AccountSupervisorCircle               {
            get{
                char c = '\ufa8b';
                return c.ToString();
            }
        }

        public string Ampersand                             {
            get{
                char c = '\ufa8c';
                return c.ToString();
            }
        }

        public string AndroidAuto                           {
            get{
                char c = '\ufa8d';
                return c.ToString();
            }
        }

        /// <summary>
        /// AnimationOutline (0xFA8E) and AnimationPlayOutline (0xFA8F) are both outline forms.
        /// Neither has a filled partner in this range.
        /// </summary>
        public string AnimationOutline                      {
            get{
                char c = '\ufa8e';
                return c.ToString();
            }
        }

        public string AnimationPlayOutline                  {
            get{
                char c = '\ufa8f';
                return c.ToString();
            }
        }

        /// <summary>
        /// The three bell outlines are off, plus and sleep, at 0xFA90, 0xFA91 and 0xFA92.
        /// </summary>
        public string BellOffOutline                        {
            get{
                char c = '\ufa90';
                return c.ToString();
            }
        }

        public string BellPlusOutline                       {
            get{
                char c = '\ufa91';
                return c.ToString();
            }
        }

        public string BellSleepOutline                      {
            get{
                char c = '\ufa92';
                return c.ToString();
            }
        }

        /// <summary>
        /// The book group runs minus multiple 0xFA93, plus multiple 0xFA94, remove multiple 0xFA95,
        /// then BookRemove 0xFA96. The single-book form follows the multiple form, so name order is
        /// not strictly alphabetical even within a run.
        /// </summary>
        public string BookMinusMultiple                     {
            get{
                char c = '\ufa93';
                return c.ToString();
            }
        }

        public string BookPlusMultiple                      {
            get{
                char c = '\ufa94';
                return c.ToString();
            }
        }

        public string BookRemoveMultiple                    {
            get{
                char c = '\ufa95';
                return c.ToString();
            }
        }

        /// <summary>
        /// BookRemove, at 0xFA96, comes after BookRemoveMultiple. Inserting a property by assumed
        /// name order instead of by code would misplace it.
        /// </summary>
        public string BookRemove                            {
            get{
                char c = '\ufa96';
                return c.ToString();
            }
        }

        public string BriefcaseEdit                         {
            get{
                char c = '\ufa97';
                return c.ToString();
            }
        }

        public string BusAlert                              {
            get{
                char c = '\ufa98';
                return c.ToString();
            }
        }

        public string CalculatorVariant                     {
            get{
                char c = '\ufa99';
                return c.ToString();
            }
        }

        public string CapsLock                              {
            get{
                char c = '\ufa9a';
                return c.ToString();
            }
        }

        /// <summary>
        /// CashRefund is 0xFA9B and CreditCardRefund is 0xFAA7. They share a theme but are twelve
        /// codes apart, so no offset relates them.
        /// </summary>
        public string CashRefund                            {
            get{
                char c = '\ufa9b';
                return c.ToString();
            }
        }

        public string Checkbook                             {
            get{
                char c = '\ufa9c';
                return c.ToString();
            }
        }

        /// <summary>
        /// CircleSlice1 to CircleSlice8 are 0xFA9D to 0xFAA4, so slice n is 0xFA9C + n. For
        /// example, slice 5 is 0xFA9C + 5 = 0xFAA1. Only slices 1 through 8 exist as properties
        /// here, so a computed n must stay in that range or it reaches BookRemove's neighbours or
        /// CollapseAll.
        /// </summary>
        public string CircleSlice1                          {
            get{
                char c = '\ufa9d';
                return c.ToString();
            }
        }

        public string CircleSlice2                          {
            get{
                char c = '\ufa9e';
                return c.ToString();
            }
        }

        public string CircleSlice3                          {
            get{
                char c = '\ufa9f';
                return c.ToString();
            }
        }

        public string CircleSlice4                          {
            get{
                char c = '\ufaa0';
                return c.ToString();
            }
        }

        public string CircleSlice5                          {
            get{
                char c = '\ufaa1';
                return c.ToString();
            }
        }

        public string CircleSlice6                          {
            get{
                char c = '\ufaa2';
                return c.ToString();
            }
        }

        public string CircleSlice7                          {
            get{
                char c = '\ufaa3';
                return c.ToString();
            }
        }

        /// <summary>
        /// CircleSlice8 at 0xFAA4 ends the slice run. Its number 8 matches the formula: 0xFA9C + 8
        /// = 0xFAA4.
        /// </summary>
        public string CircleSlice8                          {
            get{
                char c = '\ufaa4';
                return c.ToString();
            }
        }

        /// <summary>
        /// CollapseAll (0xFAA5, outline 0xFAA6) and ExpandAll (0xFAB3, outline 0xFAB4) are
        /// separated by thirteen codes. A collapse/expand toggle must name both properties rather
        /// than add an offset.
        /// </summary>
        public string CollapseAll                           {
            get{
                char c = '\ufaa5';
                return c.ToString();
            }
        }

        public string CollapseAllOutline                    {
            get{
                char c = '\ufaa6';
                return c.ToString();
            }
        }

        public string CreditCardRefund                      {
            get{
                char c = '\ufaa7';
                return c.ToString();
            }
        }

        /// <summary>
        /// DatabaseCheck 0xFAA8 and DatabaseLock 0xFAA9 are adjacent. DatabaseEdit is much later,
        /// at 0xFB62, in a separate run.
        /// </summary>
        public string DatabaseCheck                         {
            get{
                char c = '\ufaa8';
                return c.ToString();
            }
        }

        public string DatabaseLock                          {
            get{
                char c = '\ufaa9';
                return c.ToString();
            }
        }

        public string DesktopTowerMonitor                   {
            get{
                char c = '\ufaaa';
                return c.ToString();
            }
        }

        public string Dishwasher                            {
            get{
                char c = '\ufaab';
                return c.ToString();
            }
        }

        public string DogService                            {
            get{
                char c = '\ufaac';
                return c.ToString();
            }
        }

        public string DotNet                                {
            get{
                char c = '\ufaad';
                return c.ToString();
            }
        }

        /// <summary>
        /// Egg is 0xFAAE and EggEaster is 0xFAAF. The EmailCheck pair follows at 0xFAB0 and 0xFAB1.
        /// </summary>
        public string Egg                                   {
            get{
                char c = '\ufaae';
                return c.ToString();
            }
        }

        public string EggEaster                             {
            get{
                char c = '\ufaaf';
                return c.ToString();
            }
        }

        public string EmailCheck                            {
            get{
                char c = '\ufab0';
                return c.ToString();
            }
        }

        public string EmailCheckOutline                     {
            get{
                char c = '\ufab1';
                return c.ToString();
            }
        }

        public string Et                                    {
            get{
                char c = '\ufab2';
                return c.ToString();
            }
        }

        public string ExpandAll                             {
            get{
                char c = '\ufab3';
                return c.ToString();
            }
        }

        public string ExpandAllOutline                      {
            get{
                char c = '\ufab4';
                return c.ToString();
            }
        }

        public string FileCabinet                           {
            get{
                char c = '\ufab5';
                return c.ToString();
            }
        }

        /// <summary>
        /// FileDocumentBoxMultiple 0xFAB6 and its outline 0xFAB7 are separate from
        /// FileDocumentBoxOutline at 0xF9EC, which lies in the first run.
        /// </summary>
        public string FileDocumentBoxMultiple               {
            get{
                char c = '\ufab6';
                return c.ToString();
            }
        }

        public string FileDocumentBoxMultipleOutline        {
            get{
                char c = '\ufab7';
                return c.ToString();
            }
        }

        public string FileMove                              {
            get{
                char c = '\ufab8';
                return c.ToString();
            }
        }

        /// <summary>
        /// FolderClock 0xFAB9 and FolderClockOutline 0xFABA follow the usual outline pairing.
        /// </summary>
        public string FolderClock                           {
            get{
                char c = '\ufab9';
                return c.ToString();
            }
        }

        public string FolderClockOutline                    {
            get{
                char c = '\ufaba';
                return c.ToString();
            }
        }

        public string FormatAnnotationMinus                 {
            get{
                char c = '\ufabb';
                return c.ToString();
            }
        }

        /// <summary>
        /// The four gestures are pinch, spread, swipe horizontal and swipe vertical, at 0xFABC to
        /// 0xFABF. A swipe axis maps horizontal to 0xFABE and vertical to 0xFABF.
        /// </summary>
        public string GesturePinch                          {
            get{
                char c = '\ufabc';
                return c.ToString();
            }
        }

        public string GestureSpread                         {
            get{
                char c = '\ufabd';
                return c.ToString();
            }
        }

        public string GestureSwipeHorizontal                {
            get{
                char c = '\ufabe';
                return c.ToString();
            }
        }

        public string GestureSwipeVertical                  {
            get{
                char c = '\ufabf';
                return c.ToString();
            }
        }

        public string Hail                                  {
            get{
                char c = '\ufac0';
                return c.ToString();
            }
        }

        public string Helicopter                            {
            get{
                char c = '\ufac1';
                return c.ToString();
            }
        }

        /// <summary>
        /// HexagonSlice1 to HexagonSlice6 are 0xFAC2 to 0xFAC7, so slice n is 0xFAC1 + n. For
        /// example, slice 4 is 0xFAC1 + 4 = 0xFAC5. Only n from 1 to 6 names a hexagon slice; n = 7
        /// would give Hexagram at 0xFAC8.
        /// </summary>
        public string HexagonSlice1                         {
            get{
                char c = '\ufac2';
                return c.ToString();
            }
        }

        public string HexagonSlice2                         {
            get{
                char c = '\ufac3';
                return c.ToString();
            }
        }

        public string HexagonSlice3                         {
            get{
                char c = '\ufac4';
                return c.ToString();
            }
        }

        public string HexagonSlice4                         {
            get{
                char c = '\ufac5';
                return c.ToString();
            }
        }

        public string HexagonSlice5                         {
            get{
                char c = '\ufac6';
                return c.ToString();
            }
        }

        public string HexagonSlice6                         {
            get{
                char c = '\ufac7';
                return c.ToString();
            }
        }

        /// <summary>
        /// Hexagram 0xFAC8 and HexagramOutline 0xFAC9 come right after the last hexagon slice.
        /// </summary>
        public string Hexagram                              {
            get{
                char c = '\ufac8';
                return c.ToString();
            }
        }

        public string HexagramOutline                       {
            get{
                char c = '\ufac9';
                return c.ToString();
            }
        }

        /// <summary>
        /// The four label glyphs run 0xFACA to 0xFACD: off, off outline, variant, variant outline.
        /// Each outline is its base + 1.
        /// </summary>
        public string LabelOff                              {
            get{
                char c = '\ufaca';
                return c.ToString();
            }
        }

        public string LabelOffOutline                       {
            get{
                char c = '\ufacb';
                return c.ToString();
            }
        }

        public string LabelVariant                          {
            get{
                char c = '\ufacc';
                return c.ToString();
            }
        }

        public string LabelVariantOutline                   {
            get{
                char c = '\ufacd';
                return c.ToString();
            }
        }

        public string LanguageRubyOnRails                   {
            get{
                // The escape reads like a word but is only the hex digits F, A, C, E. Its value
                // 0xFACE sits between 0xFACD above and 0xFACF below, like any other step in the
                // sequence.
                char c = '\uface';
                return c.ToString();
            }
        }

        public string Laravel                               {
            get{
                char c = '\ufacf';
                return c.ToString();
            }
        }

        public string Mastodon                              {
            get{
                char c = '\ufad0';
                return c.ToString();
            }
        }

        public string MastodonVariant                       {
            get{
                char c = '\ufad1';
                return c.ToString();
            }
        }

        public string Meetup                                {
            get{
                char c = '\ufad2';
                return c.ToString();
            }
        }

        public string MusicCircleOutline                    {
            get{
                char c = '\ufad3';
                return c.ToString();
            }
        }

        /// <summary>
        /// Pinwheel 0xFAD4 and PinwheelOutline 0xFAD5 come just before the two radiator states at
        /// 0xFAD6 (disabled) and 0xFAD7 (off).
        /// </summary>
        public string Pinwheel                              {
            get{
                char c = '\ufad4';
                return c.ToString();
            }
        }

        public string PinwheelOutline                       {
            get{
                char c = '\ufad5';
                return c.ToString();
            }
        }

        public string RadiatorDisabled                      {
            get{
                char c = '\ufad6';
                return c.ToString();
            }
        }

        public string RadiatorOff                           {
            get{
                char c = '\ufad7';
                return c.ToString();
            }
        }

        public string SelectCompare                         {
            get{
                char c = '\ufad8';
                return c.ToString();
            }
        }

        /// <summary>
        /// ShieldPlus 0xFAD9, its outline 0xFADA, ShieldRemove 0xFADB and its outline 0xFADC. Plus
        /// or remove picks the pair, and outline adds 1 within it.
        /// </summary>
        public string ShieldPlus                            {
            get{
                char c = '\ufad9';
                return c.ToString();
            }
        }

        public string ShieldPlusOutline                     {
            get{
                char c = '\ufada';
                return c.ToString();
            }
        }

        public string ShieldRemove                          {
            get{
                char c = '\ufadb';
                return c.ToString();
            }
        }

        public string ShieldRemoveOutline                   {
            get{
                char c = '\ufadc';
                return c.ToString();
            }
        }

        public string Shopify                               {
            get{
                char c = '\ufadd';
                return c.ToString();
            }
        }

        public string SinaWeibo                             {
            get{
                char c = '\ufade';
                return c.ToString();
            }
        }

        public string SprayBottle                           {
            get{
                char c = '\ufadf';
                return c.ToString();
            }
        }

        public string Squeegee                              {
            get{
                char c = '\ufae0';
                return c.ToString();
            }
        }

        /// <summary>
        /// The four-point stars are 0xFAE1 and 0xFAE2, and the three-point stars are 0xFAE3 and
        /// 0xFAE4. In each pair the outline is the odd-numbered second code.
        /// </summary>
        public string StarFourPoints                        {
            get{
                char c = '\ufae1';
                return c.ToString();
            }
        }

        public string StarFourPointsOutline                 {
            get{
                char c = '\ufae2';
                return c.ToString();
            }
        }

        public string StarThreePoints                       {
            get{
                char c = '\ufae3';
                return c.ToString();
            }
        }

        public string StarThreePointsOutline                {
            get{
                char c = '\ufae4';
                return c.ToString();
            }
        }

        public string Symfony                               {
            get{
                char c = '\ufae5';
                return c.ToString();
            }
        }

        public string Variable                              {
            get{
                char c = '\ufae6';
                return c.ToString();
            }
        }

        public string VectorBezier                          {
            get{
                char c = '\ufae7';
                return c.ToString();
            }
        }

        public string Wiper                                 {
            get{
                char c = '\ufae8';
                return c.ToString();
            }
        }

        public string ZWave                                 {
            get{
                char c = '\ufae9';
                return c.ToString();
            }
        }

        public string Zend                                  {
            get{
                char c = '\ufaea';
                return c.ToString();
            }
        }

        /// <summary>
        /// AccountMinusOutline 0xFAEB and AccountRemoveOutline 0xFAEC start another run at A, right
        /// before the letter boxes.
        /// </summary>
        public string AccountMinusOutline                   {
            get{
                char c = '\ufaeb';
                return c.ToString();
            }
        }

        public string AccountRemoveOutline                  {
            get{
                char c = '\ufaec';
                return c.ToString();
            }
        }

        /// <summary>
        /// AlphaABox to AlphaZBox run from 0xFAED upward. The code for an uppercase letter L is
        /// 0xFAED + (L - 'A'). For example, M gives 0xFAED + 12 = 0xFAF9 and Z gives 0xFAED + 25 =
        /// 0xFB06. A value past Z, such as 26, reaches Bulldozer at 0xFB07, so any computed index
        /// must stay within 0 to 25.
        /// </summary>
        public string AlphaABox                             {
            get{
                char c = '\ufaed';
                return c.ToString();
            }
        }

        public string AlphaBBox                             {
            get{
                char c = '\ufaee';
                return c.ToString();
            }
        }

        public string AlphaCBox                             {
            get{
                char c = '\ufaef';
                return c.ToString();
            }
        }

        public string AlphaDBox                             {
            get{
                char c = '\ufaf0';
                return c.ToString();
            }
        }

        public string AlphaEBox                             {
            get{
                char c = '\ufaf1';
                return c.ToString();
            }
        }

        public string AlphaFBox                             {
            get{
                char c = '\ufaf2';
                return c.ToString();
            }
        }

        public string AlphaGBox                             {
            get{
                char c = '\ufaf3';
                return c.ToString();
            }
        }

        public string AlphaHBox                             {
            get{
                char c = '\ufaf4';
                return c.ToString();
            }
        }

        public string AlphaIBox                             {
            get{
                char c = '\ufaf5';
                return c.ToString();
            }
        }

        public string AlphaJBox                             {
            get{
                char c = '\ufaf6';
                return c.ToString();
            }
        }

        public string AlphaKBox                             {
            get{
                char c = '\ufaf7';
                return c.ToString();
            }
        }

        public string AlphaLBox                             {
            get{
                char c = '\ufaf8';
                return c.ToString();
            }
        }

        public string AlphaMBox                             {
            get{
                char c = '\ufaf9';
                return c.ToString();
            }
        }

        public string AlphaNBox                             {
            get{
                char c = '\ufafa';
                return c.ToString();
            }
        }

        public string AlphaOBox                             {
            get{
                char c = '\ufafb';
                return c.ToString();
            }
        }

        public string AlphaPBox                             {
            get{
                char c = '\ufafc';
                return c.ToString();
            }
        }

        public string AlphaQBox                             {
            get{
                char c = '\ufafd';
                return c.ToString();
            }
        }

        public string AlphaRBox                             {
            get{
                char c = '\ufafe';
                return c.ToString();
            }
        }

        public string AlphaSBox                             {
            get{
                char c = '\ufaff';
                return c.ToString();
            }
        }

        /// <summary>
        /// AlphaTBox moves to 0xFB00. The letter formula still holds across the carry: T is 19, and
        /// 0xFAED + 19 = 0xFB00.
        /// </summary>
        public string AlphaTBox                             {
            get{
                char c = '\ufb00';
                return c.ToString();
            }
        }

        public string AlphaUBox                             {
            get{
                char c = '\ufb01';
                return c.ToString();
            }
        }

        public string AlphaVBox                             {
            get{
                char c = '\ufb02';
                return c.ToString();
            }
        }

        public string AlphaWBox                             {
            get{
                char c = '\ufb03';
                return c.ToString();
            }
        }

        public string AlphaXBox                             {
            get{
                char c = '\ufb04';
                return c.ToString();
            }
        }

        public string AlphaYBox                             {
            get{
                char c = '\ufb05';
                return c.ToString();
            }
        }

        /// <summary>
        /// AlphaZBox at 0xFB06 closes the letter run. Bulldozer follows at 0xFB07, so there is no
        /// gap after the letters.
        /// </summary>
        public string AlphaZBox                             {
            get{
                char c = '\ufb06';
                return c.ToString();
            }
        }

        public string Bulldozer                             {
            get{
                char c = '\ufb07';
                return c.ToString();
            }
        }

        public string BullhornOutline                       {
            get{
                char c = '\ufb08';
                return c.ToString();
            }
        }

        /// <summary>
        /// CalendarExport 0xFB09 and CalendarImport 0xFB0A are adjacent, export first.
        /// </summary>
        public string CalendarExport                        {
            get{
                char c = '\ufb09';
                return c.ToString();
            }
        }

        public string CalendarImport                        {
            get{
                char c = '\ufb0a';
                return c.ToString();
            }
        }

        /// <summary>
        /// The chevron circles go Down, Left, Right, Up, each filled then outline, from 0xFB0B. The
        /// code is 0xFB0B + 2*d + (outline ? 1 : 0), with d from 0 to 3 in that order. For example,
        /// the right outline is 0xFB0B + 4 + 1 = 0xFB10.
        /// </summary>
        public string ChevronDownCircle                     {
            get{
                char c = '\ufb0b';
                return c.ToString();
            }
        }

        public string ChevronDownCircleOutline              {
            get{
                char c = '\ufb0c';
                return c.ToString();
            }
        }

        public string ChevronLeftCircle                     {
            get{
                char c = '\ufb0d';
                return c.ToString();
            }
        }

        public string ChevronLeftCircleOutline              {
            get{
                char c = '\ufb0e';
                return c.ToString();
            }
        }

        public string ChevronRightCircle                    {
            get{
                char c = '\ufb0f';
                return c.ToString();
            }
        }

        public string ChevronRightCircleOutline             {
            get{
                char c = '\ufb10';
                return c.ToString();
            }
        }

        public string ChevronUpCircle                       {
            get{
                char c = '\ufb11';
                return c.ToString();
            }
        }

        /// <summary>
        /// ChevronUpCircleOutline at 0xFB12 is the last of the eight, d = 3 with outline: 0xFB0B +
        /// 6 + 1 = 0xFB12.
        /// </summary>
        public string ChevronUpCircleOutline                {
            get{
                char c = '\ufb12';
                return c.ToString();
            }
        }

        public string ContentSaveSettingsOutline            {
            get{
                char c = '\ufb13';
                return c.ToString();
            }
        }

        public string CrystalBall                           {
            get{
                char c = '\ufb14';
                return c.ToString();
            }
        }

        public string Ember                                 {
            get{
                char c = '\ufb15';
                return c.ToString();
            }
        }

        public string FacebookWorkplace                     {
            get{
                char c = '\ufb16';
                return c.ToString();
            }
        }

        /// <summary>
        /// FileReplace 0xFB17 and FileReplaceOutline 0xFB18 follow the usual outline pairing.
        /// </summary>
        public string FileReplace                           {
            get{
                char c = '\ufb17';
                return c.ToString();
            }
        }

        public string FileReplaceOutline                    {
            get{
                char c = '\ufb18';
                return c.ToString();
            }
        }

        /// <summary>
        /// FormatLetterCase, its Lower form and its Upper form are 0xFB19, 0xFB1A and 0xFB1B. A
        /// case mode of mixed, lower or upper maps to base + 0, + 1 or + 2.
        /// </summary>
        public string FormatLetterCase                      {
            get{
                char c = '\ufb19';
                return c.ToString();
            }
        }

        public string FormatLetterCaseLower                 {
            get{
                char c = '\ufb1a';
                return c.ToString();
            }
        }

        public string FormatLetterCaseUpper                 {
            get{
                char c = '\ufb1b';
                return c.ToString();
            }
        }

        public string LanguageJava                          {
            get{
                char c = '\ufb1c';
                return c.ToString();
            }
        }

        public string Lyft                                  {
            get{
                char c = '\ufb1d';
                return c.ToString();
            }
        }

        /// <summary>
        /// No property here returns 0xFB1E. Resistor is 0xFB1F, two past the property above. From
        /// this point each code is one higher than a plain count from 0xF9E4 gives. For example,
        /// PanTopRight is 0xFB98 rather than 0xFB97.
        /// </summary>
        public string Resistor                              {
            get{
                char c = '\ufb1f';
                return c.ToString();
            }
        }

        /// <summary>
        /// ResistorNodes is 0xFB20, and the step of one resumes after the skipped value.
        /// </summary>
        public string ResistorNodes                         {
            get{
                char c = '\ufb20';
                return c.ToString();
            }
        }

        public string RobotIndustrial                       {
            get{
                char c = '\ufb21';
                return c.ToString();
            }
        }

        /// <summary>
        /// ShoeFormal 0xFB22 and ShoeHeel 0xFB23 are adjacent. The two tab actions follow later, at
        /// 0xFB26 and 0xFB27.
        /// </summary>
        public string ShoeFormal                            {
            get{
                char c = '\ufb22';
                return c.ToString();
            }
        }

        public string ShoeHeel                              {
            get{
                char c = '\ufb23';
                return c.ToString();
            }
        }

        public string Silo                                  {
            get{
                char c = '\ufb24';
                return c.ToString();
            }
        }

        public string Strava                                {
            get{
                char c = '\ufb25';
                return c.ToString();
            }
        }

        public string TabMinus                              {
            get{
                char c = '\ufb26';
                return c.ToString();
            }
        }

        public string TabRemove                             {
            get{
                char c = '\ufb27';
                return c.ToString();
            }
        }

        public string TapeMeasure                           {
            get{
                char c = '\ufb28';
                return c.ToString();
            }
        }

        public string Telescope                             {
            get{
                char c = '\ufb29';
                return c.ToString();
            }
        }

        public string Yahoo                                 {
            get{
                char c = '\ufb2a';
                return c.ToString();
            }
        }

        public string Origin                                {
            get{
                char c = '\ufb2b';
                return c.ToString();
            }
        }

        /// <summary>
        /// AccountAlertOutline at 0xFB2C starts the last run of names at A, which continues through
        /// to the pan glyphs at the end.
        /// </summary>
        public string AccountAlertOutline                   {
            get{
                char c = '\ufb2c';
                return c.ToString();
            }
        }

        /// <summary>
        /// The arrow accounts are left 0xFB2D, left outline 0xFB2E, right 0xFB2F and right outline
        /// 0xFB30. The code is 0xFB2D + 2*(right ? 1 : 0) + (outline ? 1 : 0).
        /// </summary>
        public string AccountArrowLeft                      {
            get{
                char c = '\ufb2d';
                return c.ToString();
            }
        }

        public string AccountArrowLeftOutline               {
            get{
                char c = '\ufb2e';
                return c.ToString();
            }
        }

        public string AccountArrowRight                     {
            get{
                char c = '\ufb2f';
                return c.ToString();
            }
        }

        public string AccountArrowRightOutline              {
            get{
                char c = '\ufb30';
                return c.ToString();
            }
        }

        public string AccountCircleOutline                  {
            get{
                char c = '\ufb31';
                return c.ToString();
            }
        }

        /// <summary>
        /// AccountClock 0xFB32 and its outline 0xFB33 sit between AccountCircleOutline and
        /// AccountGroupOutline.
        /// </summary>
        public string AccountClock                          {
            get{
                char c = '\ufb32';
                return c.ToString();
            }
        }

        public string AccountClockOutline                   {
            get{
                char c = '\ufb33';
                return c.ToString();
            }
        }

        public string AccountGroupOutline                   {
            get{
                char c = '\ufb34';
                return c.ToString();
            }
        }

        /// <summary>
        /// AccountQuestion 0xFB35 and AccountQuestionOutline 0xFB36 close the account glyphs of
        /// this run.
        /// </summary>
        public string AccountQuestion                       {
            get{
                char c = '\ufb35';
                return c.ToString();
            }
        }

        public string AccountQuestionOutline                {
            get{
                char c = '\ufb36';
                return c.ToString();
            }
        }

        public string Artstation                            {
            get{
                char c = '\ufb37';
                return c.ToString();
            }
        }

        public string BackspaceOutline                      {
            get{
                char c = '\ufb38';
                return c.ToString();
            }
        }

        public string BarleyOff                             {
            get{
                char c = '\ufb39';
                return c.ToString();
            }
        }

        public string Barn                                  {
            get{
                char c = '\ufb3a';
                return c.ToString();
            }
        }

        public string Bat                                   {
            get{
                char c = '\ufb3b';
                return c.ToString();
            }
        }

        public string Battlenet                             {
            get{
                char c = '\ufb3c';
                return c.ToString();
            }
        }

        /// <summary>
        /// Billiards is 0xFB3D and BilliardsRack is 0xFB3E, two separate glyphs on adjacent codes.
        /// </summary>
        public string Billiards                             {
            get{
                char c = '\ufb3d';
                return c.ToString();
            }
        }

        public string BilliardsRack                         {
            get{
                char c = '\ufb3e';
                return c.ToString();
            }
        }

        /// <summary>
        /// BookOpenOutline 0xFB3F comes before BookOutline 0xFB40, again ordered by code rather
        /// than by name length.
        /// </summary>
        public string BookOpenOutline                       {
            get{
                char c = '\ufb3f';
                return c.ToString();
            }
        }

        public string BookOutline                           {
            get{
                char c = '\ufb40';
                return c.ToString();
            }
        }

        public string BoxingGlove                           {
            get{
                char c = '\ufb41';
                return c.ToString();
            }
        }

        /// <summary>
        /// The three calendar outlines are blank, plain and range, at 0xFB42, 0xFB43 and 0xFB44.
        /// </summary>
        public string CalendarBlankOutline                  {
            get{
                char c = '\ufb42';
                return c.ToString();
            }
        }

        public string CalendarOutline                       {
            get{
                char c = '\ufb43';
                return c.ToString();
            }
        }

        public string CalendarRangeOutline                  {
            get{
                char c = '\ufb44';
                return c.ToString();
            }
        }

        public string CameraControl                         {
            get{
                char c = '\ufb45';
                return c.ToString();
            }
        }

        public string CameraEnhanceOutline                  {
            get{
                char c = '\ufb46';
                return c.ToString();
            }
        }

        /// <summary>
        /// The four car glyphs run 0xFB47 to 0xFB4A: door, electric, key, multiple.
        /// </summary>
        public string CarDoor                               {
            get{
                char c = '\ufb47';
                return c.ToString();
            }
        }

        public string CarElectric                           {
            get{
                char c = '\ufb48';
                return c.ToString();
            }
        }

        public string CarKey                                {
            get{
                char c = '\ufb49';
                return c.ToString();
            }
        }

        public string CarMultiple                           {
            get{
                char c = '\ufb4a';
                return c.ToString();
            }
        }

        /// <summary>
        /// Card starts a block of ten codes from 0xFB4B to 0xFB54. Bulleted forms with off and
        /// settings variants come first, then the plain outline at 0xFB52, then text and text
        /// outline.
        /// </summary>
        public string Card                                  {
            get{
                char c = '\ufb4b';
                return c.ToString();
            }
        }

        public string CardBulleted                          {
            get{
                char c = '\ufb4c';
                return c.ToString();
            }
        }

        /// <summary>
        /// CardBulletedOff 0xFB4D and its outline 0xFB4E come before CardBulletedOutline 0xFB4F.
        /// The "+1 is outline" rule fails from CardBulleted (0xFB4C), whose outline is three codes
        /// later.
        /// </summary>
        public string CardBulletedOff                       {
            get{
                char c = '\ufb4d';
                return c.ToString();
            }
        }

        public string CardBulletedOffOutline                {
            get{
                char c = '\ufb4e';
                return c.ToString();
            }
        }

        public string CardBulletedOutline                   {
            get{
                char c = '\ufb4f';
                return c.ToString();
            }
        }

        /// <summary>
        /// CardBulletedSettings 0xFB50 and its outline 0xFB51 follow the plus-one pairing again.
        /// </summary>
        public string CardBulletedSettings                  {
            get{
                char c = '\ufb50';
                return c.ToString();
            }
        }

        public string CardBulletedSettingsOutline           {
            get{
                char c = '\ufb51';
                return c.ToString();
            }
        }

        public string CardOutline                           {
            get{
                char c = '\ufb52';
                return c.ToString();
            }
        }

        public string CardText                              {
            get{
                char c = '\ufb53';
                return c.ToString();
            }
        }

        public string CardTextOutline                       {
            get{
                char c = '\ufb54';
                return c.ToString();
            }
        }

        /// <summary>
        /// Chat, ChatAlert and ChatProcessing are 0xFB55, 0xFB56 and 0xFB57.
        /// </summary>
        public string Chat                                  {
            get{
                char c = '\ufb55';
                return c.ToString();
            }
        }

        public string ChatAlert                             {
            get{
                char c = '\ufb56';
                return c.ToString();
            }
        }

        public string ChatProcessing                        {
            get{
                char c = '\ufb57';
                return c.ToString();
            }
        }

        public string ChefHat                               {
            get{
                char c = '\ufb58';
                return c.ToString();
            }
        }

        /// <summary>
        /// CloudDownloadOutline 0xFB59 and CloudUploadOutline 0xFB5A are both outline forms, with
        /// download first.
        /// </summary>
        public string CloudDownloadOutline                  {
            get{
                char c = '\ufb59';
                return c.ToString();
            }
        }

        public string CloudUploadOutline                    {
            get{
                char c = '\ufb5a';
                return c.ToString();
            }
        }

        public string Coffin                                {
            get{
                char c = '\ufb5b';
                return c.ToString();
            }
        }

        /// <summary>
        /// CompassOff at 0xFB5C/5D and ControllerClassic at 0xFB5E/5F are two back-to-back filled
        /// and outline pairs.
        /// </summary>
        public string CompassOff                            {
            get{
                char c = '\ufb5c';
                return c.ToString();
            }
        }

        public string CompassOffOutline                     {
            get{
                char c = '\ufb5d';
                return c.ToString();
            }
        }

        public string ControllerClassic                     {
            get{
                char c = '\ufb5e';
                return c.ToString();
            }
        }

        public string ControllerClassicOutline              {
            get{
                char c = '\ufb5f';
                return c.ToString();
            }
        }

        public string CubeScan                              {
            get{
                char c = '\ufb60';
                return c.ToString();
            }
        }

        public string CurrencyBrl                           {
            get{
                char c = '\ufb61';
                return c.ToString();
            }
        }

        public string DatabaseEdit                          {
            get{
                char c = '\ufb62';
                return c.ToString();
            }
        }

        public string DeathlyHallows                        {
            get{
                char c = '\ufb63';
                return c.ToString();
            }
        }

        /// <summary>
        /// DeleteCircleOutline 0xFB64 and DeleteForeverOutline 0xFB65 are distinct from
        /// DeleteOutline at 0xF9E6 in the first run.
        /// </summary>
        public string DeleteCircleOutline                   {
            get{
                char c = '\ufb64';
                return c.ToString();
            }
        }

        public string DeleteForeverOutline                  {
            get{
                char c = '\ufb65';
                return c.ToString();
            }
        }

        /// <summary>
        /// Diamond 0xFB66 and DiamondOutline 0xFB67 follow the usual outline pairing.
        /// </summary>
        public string Diamond                               {
            get{
                char c = '\ufb66';
                return c.ToString();
            }
        }

        public string DiamondOutline                        {
            get{
                char c = '\ufb67';
                return c.ToString();
            }
        }

        public string DnsOutline                            {
            get{
                char c = '\ufb68';
                return c.ToString();
            }
        }

        /// <summary>
        /// The circled dot outlines are horizontal 0xFB69 and vertical 0xFB6A. An orientation flag
        /// selects base + 0 or + 1.
        /// </summary>
        public string DotsHorizontalCircleOutline           {
            get{
                char c = '\ufb69';
                return c.ToString();
            }
        }

        public string DotsVerticalCircleOutline             {
            get{
                char c = '\ufb6a';
                return c.ToString();
            }
        }

        public string DownloadOutline                       {
            get{
                char c = '\ufb6b';
                return c.ToString();
            }
        }

        public string DragVariant                           {
            get{
                char c = '\ufb6c';
                return c.ToString();
            }
        }

        public string EjectOutline                          {
            get{
                char c = '\ufb6d';
                return c.ToString();
            }
        }

        public string EmailMarkAsUnread                     {
            get{
                char c = '\ufb6e';
                return c.ToString();
            }
        }

        public string ExportVariant                         {
            get{
                char c = '\ufb6f';
                return c.ToString();
            }
        }

        /// <summary>
        /// EyeCircle 0xFB70 and EyeCircleOutline 0xFB71 follow the usual outline pairing.
        /// </summary>
        public string EyeCircle                             {
            get{
                char c = '\ufb70';
                return c.ToString();
            }
        }

        public string EyeCircleOutline                      {
            get{
                char c = '\ufb71';
                return c.ToString();
            }
        }

        public string FaceOutline                           {
            get{
                char c = '\ufb72';
                return c.ToString();
            }
        }

        public string FileFindOutline                       {
            get{
                char c = '\ufb73';
                return c.ToString();
            }
        }

        public string FileRemove                            {
            get{
                char c = '\ufb74';
                return c.ToString();
            }
        }

        /// <summary>
        /// FlagMinus, FlagPlus and FlagRemove are 0xFB75, 0xFB76 and 0xFB77, in the same minus,
        /// plus, remove order as the briefcase group.
        /// </summary>
        public string FlagMinus                             {
            get{
                char c = '\ufb75';
                return c.ToString();
            }
        }

        public string FlagPlus                              {
            get{
                char c = '\ufb76';
                return c.ToString();
            }
        }

        public string FlagRemove                            {
            get{
                char c = '\ufb77';
                return c.ToString();
            }
        }

        /// <summary>
        /// The folder outlines run account 0xFB78, plus 0xFB79, remove 0xFB7A and star 0xFB7B. Each
        /// is an outline form with no filled partner in this range.
        /// </summary>
        public string FolderAccountOutline                  {
            get{
                char c = '\ufb78';
                return c.ToString();
            }
        }

        public string FolderPlusOutline                     {
            get{
                char c = '\ufb79';
                return c.ToString();
            }
        }

        public string FolderRemoveOutline                   {
            get{
                char c = '\ufb7a';
                return c.ToString();
            }
        }

        public string FolderStarOutline                     {
            get{
                char c = '\ufb7b';
                return c.ToString();
            }
        }

        public string Gitlab                                {
            get{
                char c = '\ufb7c';
                return c.ToString();
            }
        }

        public string Gog                                   {
            get{
                char c = '\ufb7d';
                return c.ToString();
            }
        }

        public string GraveStone                            {
            get{
                char c = '\ufb7e';
                return c.ToString();
            }
        }

        public string Halloween                             {
            get{
                char c = '\ufb7f';
                return c.ToString();
            }
        }

        public string HatFedora                             {
            get{
                char c = '\ufb80';
                return c.ToString();
            }
        }

        /// <summary>
        /// HelpRhombus 0xFB81 and HelpRhombusOutline 0xFB82 follow the usual outline pairing.
        /// </summary>
        public string HelpRhombus                           {
            get{
                char c = '\ufb81';
                return c.ToString();
            }
        }

        public string HelpRhombusOutline                    {
            get{
                char c = '\ufb82';
                return c.ToString();
            }
        }

        public string HomeVariantOutline                    {
            get{
                char c = '\ufb83';
                return c.ToString();
            }
        }

        public string InboxMultipleOutline                  {
            get{
                char c = '\ufb84';
                return c.ToString();
            }
        }

        public string LibraryShelves                        {
            get{
                char c = '\ufb85';
                return c.ToString();
            }
        }

        public string Mapbox                                {
            get{
                char c = '\ufb86';
                return c.ToString();
            }
        }

        public string MenuOpen                              {
            get{
                char c = '\ufb87';
                return c.ToString();
            }
        }

        public string Molecule                              {
            get{
                char c = '\ufb88';
                return c.ToString();
            }
        }

        public string OneUp                                 {
            get{
                char c = '\ufb89';
                return c.ToString();
            }
        }

        public string OpenSourceInitiative                  {
            get{
                char c = '\ufb8a';
                return c.ToString();
            }
        }

        public string PacMan                                {
            get{
                char c = '\ufb8b';
                return c.ToString();
            }
        }

        /// <summary>
        /// Page navigation uses 0xFB8C to 0xFB8F: next, next outline, previous, previous outline.
        /// The code is 0xFB8C + 2*(previous ? 1 : 0) + (outline ? 1 : 0).
        /// </summary>
        public string PageNext                              {
            get{
                char c = '\ufb8c';
                return c.ToString();
            }
        }

        public string PageNextOutline                       {
            get{
                char c = '\ufb8d';
                return c.ToString();
            }
        }

        public string PagePrevious                          {
            get{
                char c = '\ufb8e';
                return c.ToString();
            }
        }

        public string PagePreviousOutline                   {
            get{
                char c = '\ufb8f';
                return c.ToString();
            }
        }

        /// <summary>
        /// Pan at 0xFB90 is followed by eight directional pans from 0xFB91 to 0xFB98, in name
        /// order. For example, PanLeft is the fifth after Pan: 0xFB90 + 5 = 0xFB95.
        /// </summary>
        public string Pan                                   {
            get{
                char c = '\ufb90';
                return c.ToString();
            }
        }

        public string PanBottomLeft                         {
            get{
                char c = '\ufb91';
                return c.ToString();
            }
        }

        public string PanBottomRight                        {
            get{
                char c = '\ufb92';
                return c.ToString();
            }
        }

        public string PanDown                               {
            get{
                char c = '\ufb93';
                return c.ToString();
            }
        }

        /// <summary>
        /// PanHorizontal 0xFB94 sits among the directional pans, between PanDown and PanLeft. A
        /// direction index over Pan's neighbours must skip it or account for it.
        /// </summary>
        public string PanHorizontal                         {
            get{
                char c = '\ufb94';
                return c.ToString();
            }
        }

        public string PanLeft                               {
            get{
                char c = '\ufb95';
                return c.ToString();
            }
        }

        public string PanRight                              {
            get{
                char c = '\ufb96';
                return c.ToString();
            }
        }

        public string PanTopLeft                            {
            get{
                char c = '\ufb97';
                return c.ToString();
            }
        }

        /// <summary>
        /// PanTopRight at 0xFB98 has the highest code returned by any getter here. It follows the
        /// shifted count from the skipped 0xFB1E, one above its plain position.
        /// </summary>
        public string PanTopRight                           {
            get{
                char c = '\ufb98';
                return c.ToString();
            }
        }



    }
}
