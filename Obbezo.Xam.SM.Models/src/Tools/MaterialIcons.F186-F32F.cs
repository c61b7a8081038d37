using System;

namespace Obbezo.Xam.SM.Models.Tools
{
    /// <summary>
    /// Material Icons vom Font
    /// </summary>
    public partial class MaterialIcons
    {
        /// <summary>
        /// Icon comment-question-outline
        /// </summary>
        public string CommentQuestionOutline { get => "\uF186"; }
        /// <summary>
        /// Icon comment-remove-outline
        /// </summary>
        public string CommentRemoveOutline { get => "\uF187"; }
        /// <summary>
        /// Icon comment-text
        /// </summary>
        public string CommentText { get => "\uF188"; }
        /// <summary>
        /// Icon comment-text-outline
        /// </summary>
        public string CommentTextOutline { get => "\uF189"; }
        /// <summary>
        /// Icon compare
        /// </summary>
        public string Compare { get => "\uF18A"; }
        /// <summary>
        /// Icon compass
        /// </summary>
        public string Compass { get => "\uF18B"; }
        /// <summary>
        /// Icon compass-outline
        /// </summary>
        public string CompassOutline { get => "\uF18C"; }
        /// <summary>
        /// Icon console
        /// </summary>
        public string Console { get => "\uF18D"; }
        /// <summary>
        /// Icon contact-mail
        /// </summary>
        public string ContactMail { get => "\uF18E"; }
        /// <summary>
        /// Icon content-copy
        /// </summary>
        public string ContentCopy { get => "\uF18F"; }
        /// <summary>
        /// Icon content-cut
        /// </summary>
        public string ContentCut { get => "\uF190"; }
        /// <summary>
        /// Icon content-duplicate
        /// </summary>
        public string ContentDuplicate { get => "\uF191"; }
        /// <summary>
        /// Icon content-paste
        /// </summary>
        public string ContentPaste { get => "\uF192"; }
        /// <summary>
        /// Icon content-save
        /// </summary>
        public string ContentSave { get => "\uF193"; }
        /// <summary>
        /// Icon content-save-all
        /// </summary>
        public string ContentSaveAll { get => "\uF194"; }
        /// <summary>
        /// Icon contrast
        /// </summary>
        public string Contrast { get => "\uF195"; }
        /// <summary>
        /// Icon contrast-box
        /// </summary>
        public string ContrastBox { get => "\uF196"; }
        /// <summary>
        /// Icon contrast-circle
        /// </summary>
        public string ContrastCircle { get => "\uF197"; }
        /// <summary>
        /// Icon cookie
        /// </summary>
        public string Cookie { get => "\uF198"; }
        /// <summary>
        /// Icon counter
        /// </summary>
        public string Counter { get => "\uF199"; }
        /// <summary>
        /// Icon cow
        /// </summary>
        public string Cow { get => "\uF19A"; }
        /// <summary>
        /// Icon credit-card
        /// </summary>
        public string CreditCard { get => "\uF19B"; }
        /// <summary>
        /// Icon credit-card-multiple
        /// </summary>
        public string CreditCardMultiple { get => "\uF19C"; }
        /// <summary>
        /// Icon credit-card-scan
        /// </summary>
        public string CreditCardScan { get => "\uF19D"; }
        /// <summary>
        /// Icon crop
        /// </summary>
        public string Crop { get => "\uF19E"; }
        /// <summary>
        /// Icon crop-free
        /// </summary>
        public string CropFree { get => "\uF19F"; }
        /// <summary>
        /// Icon crop-landscape
        /// </summary>
        public string CropLandscape { get => "\uF1A0"; }
        /// <summary>
        /// Icon crop-portrait
        /// </summary>
        public string CropPortrait { get => "\uF1A1"; }
        /// <summary>
        /// Icon crop-square
        /// </summary>
        public string CropSquare { get => "\uF1A2"; }
        /// <summary>
        /// Icon crosshairs
        /// </summary>
        public string Crosshairs { get => "\uF1A3"; }
        /// <summary>
        /// Icon crosshairs-gps
        /// </summary>
        public string CrosshairsGps { get => "\uF1A4"; }
        /// <summary>
        /// Icon crown
        /// </summary>
        public string Crown { get => "\uF1A5"; }
        /// <summary>
        /// Icon cube
        /// </summary>
        public string Cube { get => "\uF1A6"; }
        /// <summary>
        /// Icon cube-outline
        /// </summary>
        public string CubeOutline { get => "\uF1A7"; }
        /// <summary>
        /// Icon cube-send
        /// </summary>
        public string CubeSend { get => "\uF1A8"; }
        /// <summary>
        /// Icon cube-unfolded
        /// </summary>
        public string CubeUnfolded { get => "\uF1A9"; }
        /// <summary>
        /// Icon cup
        /// </summary>
        public string Cup { get => "\uF1AA"; }
        /// <summary>
        /// Icon cup-water
        /// </summary>
        public string CupWater { get => "\uF1AB"; }
        /// <summary>
        /// Icon currency-btc
        /// </summary>
        public string CurrencyBtc { get => "\uF1AC"; }
        /// <summary>
        /// Icon currency-eur
        /// </summary>
        public string CurrencyEur { get => "\uF1AD"; }
        /// <summary>
        /// Icon currency-gbp
        /// </summary>
        public string CurrencyGbp { get => "\uF1AE"; }
        /// <summary>
        /// Icon currency-inr
        /// </summary>
        public string CurrencyInr { get => "\uF1AF"; }
        /// <summary>
        /// Icon currency-ngn
        /// </summary>
        public string CurrencyNgn { get => "\uF1B0"; }
        /// <summary>
        /// Icon currency-rub
        /// </summary>
        public string CurrencyRub { get => "\uF1B1"; }
        /// <summary>
        /// Icon currency-try
        /// </summary>
        public string CurrencyTry { get => "\uF1B2"; }
        /// <summary>
        /// Icon currency-usd
        /// </summary>
        public string CurrencyUsd { get => "\uF1B3"; }
        /// <summary>
        /// Icon cursor-default
        /// </summary>
        public string CursorDefault { get => "\uF1B4"; }
        /// <summary>
        /// Icon cursor-default-outline
        /// </summary>
        public string CursorDefaultOutline { get => "\uF1B5"; }
        /// <summary>
        /// Icon cursor-move
        /// </summary>
        public string CursorMove { get => "\uF1B6"; }
        /// <summary>
        /// Icon cursor-pointer
        /// </summary>
        public string CursorPointer { get => "\uF1B7"; }
        /// <summary>
        /// Icon database
        /// </summary>
        public string Database { get => "\uF1B8"; }
        /// <summary>
        /// Icon database-minus
        /// </summary>
        public string DatabaseMinus { get => "\uF1B9"; }
        /// <summary>
        /// Icon database-plus
        /// </summary>
        public string DatabasePlus { get => "\uF1BA"; }
        /// <summary>
        /// Icon debug-step-into
        /// </summary>
        public string DebugStepInto { get => "\uF1BB"; }
        /// <summary>
        /// Icon debug-step-out
        /// </summary>
        public string DebugStepOut { get => "\uF1BC"; }
        /// <summary>
        /// Icon debug-step-over
        /// </summary>
        public string DebugStepOver { get => "\uF1BD"; }
        /// <summary>
        /// Icon decimal-decrease
        /// </summary>
        public string DecimalDecrease { get => "\uF1BE"; }
        /// <summary>
        /// Icon decimal-increase
        /// </summary>
        public string DecimalIncrease { get => "\uF1BF"; }
        /// <summary>
        /// Icon delete
        /// </summary>
        public string Delete { get => "\uF1C0"; }
        /// <summary>
        /// Icon delete-variant
        /// </summary>
        public string DeleteVariant { get => "\uF1C1"; }
        /// <summary>
        /// Icon delta
        /// </summary>
        public string Delta { get => "\uF1C2"; }
        /// <summary>
        /// Icon deskphone
        /// </summary>
        public string Deskphone { get => "\uF1C3"; }
        /// <summary>
        /// Icon desktop-mac
        /// </summary>
        public string DesktopMac { get => "\uF1C4"; }
        /// <summary>
        /// Icon desktop-tower
        /// </summary>
        public string DesktopTower { get => "\uF1C5"; }
        /// <summary>
        /// Icon details
        /// </summary>
        public string Details { get => "\uF1C6"; }
        /// <summary>
        /// Icon deviantart
        /// </summary>
        public string Deviantart { get => "\uF1C7"; }
        /// <summary>
        /// Icon diamond-stone
        /// </summary>
        public string DiamondStone { get => "\uF1C8"; }
        /// <summary>
        /// Icon creation
        /// </summary>
        public string Creation { get => "\uF1C9"; }
        /// <summary>
        /// Icon dice-1
        /// </summary>
        public string Dice1 { get => "\uF1CA"; }
        /// <summary>
        /// Icon dice-2
        /// </summary>
        public string Dice2 { get => "\uF1CB"; }
        /// <summary>
        /// Icon dice-3
        /// </summary>
        public string Dice3 { get => "\uF1CC"; }
        /// <summary>
        /// Icon dice-4
        /// </summary>
        public string Dice4 { get => "\uF1CD"; }
        /// <summary>
        /// Icon dice-5
        /// </summary>
        public string Dice5 { get => "\uF1CE"; }
        /// <summary>
        /// Icon dice-6
        /// </summary>
        public string Dice6 { get => "\uF1CF"; }
        /// <summary>
        /// Icon directions
        /// </summary>
        public string Directions { get => "\uF1D0"; }
        /// <summary>
        /// Icon disc-alert
        /// </summary>
        public string DiscAlert { get => "\uF1D1"; }
        /// <summary>
        /// Icon disqus
        /// </summary>
        public string Disqus { get => "\uF1D2"; }
        /// <summary>
        /// Icon disqus-outline
        /// </summary>
        public string DisqusOutline { get => "\uF1D3"; }
        /// <summary>
        /// Icon division
        /// </summary>
        public string Division { get => "\uF1D4"; }
        /// <summary>
        /// Icon division-box
        /// </summary>
        public string DivisionBox { get => "\uF1D5"; }
        /// <summary>
        /// Icon dns
        /// </summary>
        public string Dns { get => "\uF1D6"; }
        /// <summary>
        /// Icon domain
        /// </summary>
        public string Domain { get => "\uF1D7"; }
        /// <summary>
        /// Icon dots-horizontal
        /// </summary>
        public string DotsHorizontal { get => "\uF1D8"; }
        /// <summary>
        /// Icon dots-vertical
        /// </summary>
        public string DotsVertical { get => "\uF1D9"; }
        /// <summary>
        /// Icon download
        /// </summary>
        public string Download { get => "\uF1DA"; }
        /// <summary>
        /// Icon drag
        /// </summary>
        public string Drag { get => "\uF1DB"; }
        /// <summary>
        /// Icon drag-horizontal
        /// </summary>
        public string DragHorizontal { get => "\uF1DC"; }
        /// <summary>
        /// Icon drag-vertical
        /// </summary>
        public string DragVertical { get => "\uF1DD"; }
        /// <summary>
        /// Icon drawing
        /// </summary>
        public string Drawing { get => "\uF1DE"; }
        /// <summary>
        /// Icon drawing-box
        /// </summary>
        public string DrawingBox { get => "\uF1DF"; }
        /// <summary>
        /// Icon dribbble
        /// </summary>
        public string Dribbble { get => "\uF1E0"; }
        /// <summary>
        /// Icon dribbble-box
        /// </summary>
        public string DribbbleBox { get => "\uF1E1"; }
        /// <summary>
        /// Icon drone
        /// </summary>
        public string Drone { get => "\uF1E2"; }
        /// <summary>
        /// Icon dropbox
        /// </summary>
        public string Dropbox { get => "\uF1E3"; }
        /// <summary>
        /// Icon drupal
        /// </summary>
        public string Drupal { get => "\uF1E4"; }
        /// <summary>
        /// Icon duck
        /// </summary>
        public string Duck { get => "\uF1E5"; }
        /// <summary>
        /// Icon dumbbell
        /// </summary>
        public string Dumbbell { get => "\uF1E6"; }
        /// <summary>
        /// Icon earth
        /// </summary>
        public string Earth { get => "\uF1E7"; }
        /// <summary>
        /// Icon earth-off
        /// </summary>
        public string EarthOff { get => "\uF1E8"; }
        /// <summary>
        /// Icon edge
        /// </summary>
        public string Edge { get => "\uF1E9"; }
        /// <summary>
        /// Icon eject
        /// </summary>
        public string Eject { get => "\uF1EA"; }
        /// <summary>
        /// Icon elevation-decline
        /// </summary>
        public string ElevationDecline { get => "\uF1EB"; }
        /// <summary>
        /// Icon elevation-rise
        /// </summary>
        public string ElevationRise { get => "\uF1EC"; }
        /// <summary>
        /// Icon elevator
        /// </summary>
        public string Elevator { get => "\uF1ED"; }
        /// <summary>
        /// Icon email
        /// </summary>
        public string Email { get => "\uF1EE"; }
        /// <summary>
        /// Icon email-open
        /// </summary>
        public string EmailOpen { get => "\uF1EF"; }
        /// <summary>
        /// Icon email-outline
        /// </summary>
        public string EmailOutline { get => "\uF1F0"; }
        /// <summary>
        /// Icon email-lock
        /// </summary>
        public string EmailLock { get => "\uF1F1"; }
        /// <summary>
        /// Icon emoticon-outline
        /// </summary>
        public string EmoticonOutline { get => "\uF1F2"; }
        /// <summary>
        /// Icon emoticon-cool-outline
        /// </summary>
        public string EmoticonCoolOutline { get => "\uF1F3"; }
        /// <summary>
        /// Icon emoticon-devil-outline
        /// </summary>
        public string EmoticonDevilOutline { get => "\uF1F4"; }
        /// <summary>
        /// Icon emoticon-happy-outline
        /// </summary>
        public string EmoticonHappyOutline { get => "\uF1F5"; }
        /// <summary>
        /// Icon emoticon-neutral-outline
        /// </summary>
        public string EmoticonNeutralOutline { get => "\uF1F6"; }
        /// <summary>
        /// Icon emoticon-poop
        /// </summary>
        public string EmoticonPoop { get => "\uF1F7"; }
        /// <summary>
        /// Icon emoticon-sad-outline
        /// </summary>
        public string EmoticonSadOutline { get => "\uF1F8"; }
        /// <summary>
        /// Icon emoticon-tongue
        /// </summary>
        public string EmoticonTongue { get => "\uF1F9"; }
        /// <summary>
        /// Icon engine
        /// </summary>
        public string Engine { get => "\uF1FA"; }
        /// <summary>
        /// Icon engine-outline
        /// </summary>
        public string EngineOutline { get => "\uF1FB"; }
        /// <summary>
        /// Icon equal
        /// </summary>
        public string Equal { get => "\uF1FC"; }
        /// <summary>
        /// Icon equal-box
        /// </summary>
        public string EqualBox { get => "\uF1FD"; }
        /// <summary>
        /// Icon eraser
        /// </summary>
        public string Eraser { get => "\uF1FE"; }
        /// <summary>
        /// Icon escalator
        /// </summary>
        public string Escalator { get => "\uF1FF"; }
        /// <summary>
        /// Icon ethernet
        /// </summary>
        public string Ethernet { get => "\uF200"; }
        /// <summary>
        /// Icon ethernet-cable
        /// </summary>
        public string EthernetCable { get => "\uF201"; }
        /// <summary>
        /// Icon ethernet-cable-off
        /// </summary>
        public string EthernetCableOff { get => "\uF202"; }
        /// <summary>
        /// Icon etsy
        /// </summary>
        public string Etsy { get => "\uF203"; }
        /// <summary>
        /// Icon evernote
        /// </summary>
        public string Evernote { get => "\uF204"; }
        /// <summary>
        /// Icon exclamation
        /// </summary>
        public string Exclamation { get => "\uF205"; }
        /// <summary>
        /// Icon exit-to-app
        /// </summary>
        public string ExitToApp { get => "\uF206"; }
        /// <summary>
        /// Icon export
        /// </summary>
        public string Export { get => "\uF207"; }
        /// <summary>
        /// Icon eye
        /// </summary>
        public string Eye { get => "\uF208"; }
        /// <summary>
        /// Icon eye-off
        /// </summary>
        public string EyeOff { get => "\uF209"; }
        /// <summary>
        /// Icon eyedropper
        /// </summary>
        public string Eyedropper { get => "\uF20A"; }
        /// <summary>
        /// Icon eyedropper-variant
        /// </summary>
        public string EyedropperVariant { get => "\uF20B"; }
        /// <summary>
        /// Icon facebook
        /// </summary>
        public string Facebook { get => "\uF20C"; }
        /// <summary>
        /// Icon facebook-box
        /// </summary>
        public string FacebookBox { get => "\uF20D"; }
        /// <summary>
        /// Icon facebook-messenger
        /// </summary>
        public string FacebookMessenger { get => "\uF20E"; }
        /// <summary>
        /// Icon factory
        /// </summary>
        public string Factory { get => "\uF20F"; }
        /// <summary>
        /// Icon fan
        /// </summary>
        public string Fan { get => "\uF210"; }
        /// <summary>
        /// Icon fast-forward
        /// </summary>
        public string FastForward { get => "\uF211"; }
        /// <summary>
        /// Icon fax
        /// </summary>
        public string Fax { get => "\uF212"; }
        /// <summary>
        /// Icon ferry
        /// </summary>
        public string Ferry { get => "\uF213"; }
        /// <summary>
        /// Icon file
        /// </summary>
        public string File { get => "\uF214"; }
        /// <summary>
        /// Icon file-chart
        /// </summary>
        public string FileChart { get => "\uF215"; }
        /// <summary>
        /// Icon file-check
        /// </summary>
        public string FileCheck { get => "\uF216"; }
        /// <summary>
        /// Icon file-cloud
        /// </summary>
        public string FileCloud { get => "\uF217"; }
        /// <summary>
        /// Icon file-delimited
        /// </summary>
        public string FileDelimited { get => "\uF218"; }
        /// <summary>
        /// Icon file-document
        /// </summary>
        public string FileDocument { get => "\uF219"; }
        /// <summary>
        /// Icon file-document-box
        /// </summary>
        public string FileDocumentBox { get => "\uF21A"; }
        /// <summary>
        /// Icon file-excel
        /// </summary>
        public string FileExcel { get => "\uF21B"; }
        /// <summary>
        /// Icon file-excel-box
        /// </summary>
        public string FileExcelBox { get => "\uF21C"; }
        /// <summary>
        /// Icon file-export
        /// </summary>
        public string FileExport { get => "\uF21D"; }
        /// <summary>
        /// Icon file-find
        /// </summary>
        public string FileFind { get => "\uF21E"; }
        /// <summary>
        /// Icon file-image
        /// </summary>
        public string FileImage { get => "\uF21F"; }
        /// <summary>
        /// Icon file-import
        /// </summary>
        public string FileImport { get => "\uF220"; }
        /// <summary>
        /// Icon file-lock
        /// </summary>
        public string FileLock { get => "\uF221"; }
        /// <summary>
        /// Icon file-multiple
        /// </summary>
        public string FileMultiple { get => "\uF222"; }
        /// <summary>
        /// Icon file-music
        /// </summary>
        public string FileMusic { get => "\uF223"; }
        /// <summary>
        /// Icon file-outline
        /// </summary>
        public string FileOutline { get => "\uF224"; }
        /// <summary>
        /// Icon file-pdf
        /// </summary>
        public string FilePdf { get => "\uF225"; }
        /// <summary>
        /// Icon file-pdf-box
        /// </summary>
        public string FilePdfBox { get => "\uF226"; }
        /// <summary>
        /// Icon file-powerpoint
        /// </summary>
        public string FilePowerpoint { get => "\uF227"; }
        /// <summary>
        /// Icon file-powerpoint-box
        /// </summary>
        public string FilePowerpointBox { get => "\uF228"; }
        /// <summary>
        /// Icon file-presentation-box
        /// </summary>
        public string FilePresentationBox { get => "\uF229"; }
        /// <summary>
        /// Icon file-send
        /// </summary>
        public string FileSend { get => "\uF22A"; }
        /// <summary>
        /// Icon file-video
        /// </summary>
        public string FileVideo { get => "\uF22B"; }
        /// <summary>
        /// Icon file-word
        /// </summary>
        public string FileWord { get => "\uF22C"; }
        /// <summary>
        /// Icon file-word-box
        /// </summary>
        public string FileWordBox { get => "\uF22D"; }
        /// <summary>
        /// Icon file-xml
        /// </summary>
        public string FileXml { get => "\uF22E"; }
        /// <summary>
        /// Icon film
        /// </summary>
        public string Film { get => "\uF22F"; }
        /// <summary>
        /// Icon filmstrip
        /// </summary>
        public string Filmstrip { get => "\uF230"; }
        /// <summary>
        /// Icon filmstrip-off
        /// </summary>
        public string FilmstripOff { get => "\uF231"; }
        /// <summary>
        /// Icon filter
        /// </summary>
        public string Filter { get => "\uF232"; }
        /// <summary>
        /// Icon filter-outline
        /// </summary>
        public string FilterOutline { get => "\uF233"; }
        /// <summary>
        /// Icon filter-remove
        /// </summary>
        public string FilterRemove { get => "\uF234"; }
        /// <summary>
        /// Icon filter-remove-outline
        /// </summary>
        public string FilterRemoveOutline { get => "\uF235"; }
        /// <summary>
        /// Icon filter-variant
        /// </summary>
        public string FilterVariant { get => "\uF236"; }
        /// <summary>
        /// Icon fingerprint
        /// </summary>
        public string Fingerprint { get => "\uF237"; }
        /// <summary>
        /// Icon fire
        /// </summary>
        public string Fire { get => "\uF238"; }
        /// <summary>
        /// Icon firefox
        /// </summary>
        public string Firefox { get => "\uF239"; }
        /// <summary>
        /// Icon fish
        /// </summary>
        public string Fish { get => "\uF23A"; }
        /// <summary>
        /// Icon flag
        /// </summary>
        public string Flag { get => "\uF23B"; }
        /// <summary>
        /// Icon flag-checkered
        /// </summary>
        public string FlagCheckered { get => "\uF23C"; }
        /// <summary>
        /// Icon flag-outline
        /// </summary>
        public string FlagOutline { get => "\uF23D"; }
        /// <summary>
        /// Icon flag-variant-outline
        /// </summary>
        public string FlagVariantOutline { get => "\uF23E"; }
        /// <summary>
        /// Icon flag-triangle
        /// </summary>
        public string FlagTriangle { get => "\uF23F"; }
        /// <summary>
        /// Icon flag-variant
        /// </summary>
        public string FlagVariant { get => "\uF240"; }
        /// <summary>
        /// Icon flash
        /// </summary>
        public string Flash { get => "\uF241"; }
        /// <summary>
        /// Icon flash-auto
        /// </summary>
        public string FlashAuto { get => "\uF242"; }
        /// <summary>
        /// Icon flash-off
        /// </summary>
        public string FlashOff { get => "\uF243"; }
        /// <summary>
        /// Icon flashlight
        /// </summary>
        public string Flashlight { get => "\uF244"; }
        /// <summary>
        /// Icon flashlight-off
        /// </summary>
        public string FlashlightOff { get => "\uF245"; }
        /// <summary>
        /// Icon flattr
        /// </summary>
        public string Flattr { get => "\uF246"; }
        /// <summary>
        /// Icon flip-to-back
        /// </summary>
        public string FlipToBack { get => "\uF247"; }
        /// <summary>
        /// Icon flip-to-front
        /// </summary>
        public string FlipToFront { get => "\uF248"; }
        /// <summary>
        /// Icon floppy
        /// </summary>
        public string Floppy { get => "\uF249"; }
        /// <summary>
        /// Icon flower
        /// </summary>
        public string Flower { get => "\uF24A"; }
        /// <summary>
        /// Icon folder
        /// </summary>
        public string Folder { get => "\uF24B"; }
        /// <summary>
        /// Icon folder-account
        /// </summary>
        public string FolderAccount { get => "\uF24C"; }
        /// <summary>
        /// Icon folder-download
        /// </summary>
        public string FolderDownload { get => "\uF24D"; }
        /// <summary>
        /// Icon folder-google-drive
        /// </summary>
        public string FolderGoogleDrive { get => "\uF24E"; }
        /// <summary>
        /// Icon folder-image
        /// </summary>
        public string FolderImage { get => "\uF24F"; }
        /// <summary>
        /// Icon folder-lock
        /// </summary>
        public string FolderLock { get => "\uF250"; }
        /// <summary>
        /// Icon folder-lock-open
        /// </summary>
        public string FolderLockOpen { get => "\uF251"; }
        /// <summary>
        /// Icon folder-move
        /// </summary>
        public string FolderMove { get => "\uF252"; }
        /// <summary>
        /// Icon folder-multiple
        /// </summary>
        public string FolderMultiple { get => "\uF253"; }
        /// <summary>
        /// Icon folder-multiple-image
        /// </summary>
        public string FolderMultipleImage { get => "\uF254"; }
        /// <summary>
        /// Icon folder-multiple-outline
        /// </summary>
        public string FolderMultipleOutline { get => "\uF255"; }
        /// <summary>
        /// Icon folder-outline
        /// </summary>
        public string FolderOutline { get => "\uF256"; }
        /// <summary>
        /// Icon folder-plus
        /// </summary>
        public string FolderPlus { get => "\uF257"; }
        /// <summary>
        /// Icon folder-remove
        /// </summary>
        public string FolderRemove { get => "\uF258"; }
        /// <summary>
        /// Icon folder-upload
        /// </summary>
        public string FolderUpload { get => "\uF259"; }
        /// <summary>
        /// Icon food
        /// </summary>
        public string Food { get => "\uF25A"; }
        /// <summary>
        /// Icon food-apple
        /// </summary>
        public string FoodApple { get => "\uF25B"; }
        /// <summary>
        /// Icon food-variant
        /// </summary>
        public string FoodVariant { get => "\uF25C"; }
        /// <summary>
        /// Icon football
        /// </summary>
        public string Football { get => "\uF25D"; }
        /// <summary>
        /// Icon football-australian
        /// </summary>
        public string FootballAustralian { get => "\uF25E"; }
        /// <summary>
        /// Icon football-helmet
        /// </summary>
        public string FootballHelmet { get => "\uF25F"; }
        /// <summary>
        /// Icon format-align-center
        /// </summary>
        public string FormatAlignCenter { get => "\uF260"; }
        /// <summary>
        /// Icon format-align-justify
        /// </summary>
        public string FormatAlignJustify { get => "\uF261"; }
        /// <summary>
        /// Icon format-align-left
        /// </summary>
        public string FormatAlignLeft { get => "\uF262"; }
        /// <summary>
        /// Icon format-align-right
        /// </summary>
        public string FormatAlignRight { get => "\uF263"; }
        /// <summary>
        /// Icon format-bold
        /// </summary>
        public string FormatBold { get => "\uF264"; }
        /// <summary>
        /// Icon format-clear
        /// </summary>
        public string FormatClear { get => "\uF265"; }
        /// <summary>
        /// Icon format-color-fill
        /// </summary>
        public string FormatColorFill { get => "\uF266"; }
        /// <summary>
        /// Icon format-float-center
        /// </summary>
        public string FormatFloatCenter { get => "\uF267"; }
        /// <summary>
        /// Icon format-float-left
        /// </summary>
        public string FormatFloatLeft { get => "\uF268"; }
        /// <summary>
        /// Icon format-float-none
        /// </summary>
        public string FormatFloatNone { get => "\uF269"; }
        /// <summary>
        /// Icon format-float-right
        /// </summary>
        public string FormatFloatRight { get => "\uF26A"; }
        /// <summary>
        /// Icon format-header-1
        /// </summary>
        public string FormatHeader1 { get => "\uF26B"; }
        /// <summary>
        /// Icon format-header-2
        /// </summary>
        public string FormatHeader2 { get => "\uF26C"; }
        /// <summary>
        /// Icon format-header-3
        /// </summary>
        public string FormatHeader3 { get => "\uF26D"; }
        /// <summary>
        /// Icon format-header-4
        /// </summary>
        public string FormatHeader4 { get => "\uF26E"; }
        /// <summary>
        /// Icon format-header-5
        /// </summary>
        public string FormatHeader5 { get => "\uF26F"; }
        /// <summary>
        /// Icon format-header-6
        /// </summary>
        public string FormatHeader6 { get => "\uF270"; }
        /// <summary>
        /// Icon format-header-decrease
        /// </summary>
        public string FormatHeaderDecrease { get => "\uF271"; }
        /// <summary>
        /// Icon format-header-equal
        /// </summary>
        public string FormatHeaderEqual { get => "\uF272"; }
        /// <summary>
        /// Icon format-header-increase
        /// </summary>
        public string FormatHeaderIncrease { get => "\uF273"; }
        /// <summary>
        /// Icon format-header-pound
        /// </summary>
        public string FormatHeaderPound { get => "\uF274"; }
        /// <summary>
        /// Icon format-indent-decrease
        /// </summary>
        public string FormatIndentDecrease { get => "\uF275"; }
        /// <summary>
        /// Icon format-indent-increase
        /// </summary>
        public string FormatIndentIncrease { get => "\uF276"; }
        /// <summary>
        /// Icon format-italic
        /// </summary>
        public string FormatItalic { get => "\uF277"; }
        /// <summary>
        /// Icon format-line-spacing
        /// </summary>
        public string FormatLineSpacing { get => "\uF278"; }
        /// <summary>
        /// Icon format-list-bulleted
        /// </summary>
        public string FormatListBulleted { get => "\uF279"; }
        /// <summary>
        /// Icon format-list-bulleted-type
        /// </summary>
        public string FormatListBulletedType { get => "\uF27A"; }
        /// <summary>
        /// Icon format-list-numbered
        /// </summary>
        public string FormatListNumbered { get => "\uF27B"; }
        /// <summary>
        /// Icon format-paint
        /// </summary>
        public string FormatPaint { get => "\uF27C"; }
        /// <summary>
        /// Icon format-paragraph
        /// </summary>
        public string FormatParagraph { get => "\uF27D"; }
        /// <summary>
        /// Icon format-quote-close
        /// </summary>
        public string FormatQuoteClose { get => "\uF27E"; }
        /// <summary>
        /// Icon format-size
        /// </summary>
        public string FormatSize { get => "\uF27F"; }
        /// <summary>
        /// Icon format-strikethrough
        /// </summary>
        public string FormatStrikethrough { get => "\uF280"; }
        /// <summary>
        /// Icon format-strikethrough-variant
        /// </summary>
        public string FormatStrikethroughVariant { get => "\uF281"; }
        /// <summary>
        /// Icon format-subscript
        /// </summary>
        public string FormatSubscript { get => "\uF282"; }
        /// <summary>
        /// Icon format-superscript
        /// </summary>
        public string FormatSuperscript { get => "\uF283"; }
        /// <summary>
        /// Icon format-text
        /// </summary>
        public string FormatText { get => "\uF284"; }
        /// <summary>
        /// Icon format-textdirection-l-to-r
        /// </summary>
        public string FormatTextdirectionLToR { get => "\uF285"; }
        /// <summary>
        /// Icon format-textdirection-r-to-l
        /// </summary>
        public string FormatTextdirectionRToL { get => "\uF286"; }
        /// <summary>
        /// Icon format-underline
        /// </summary>
        public string FormatUnderline { get => "\uF287"; }
        /// <summary>
        /// Icon format-wrap-inline
        /// </summary>
        public string FormatWrapInline { get => "\uF288"; }
        /// <summary>
        /// Icon format-wrap-square
        /// </summary>
        public string FormatWrapSquare { get => "\uF289"; }
        /// <summary>
        /// Icon format-wrap-tight
        /// </summary>
        public string FormatWrapTight { get => "\uF28A"; }
        /// <summary>
        /// Icon format-wrap-top-bottom
        /// </summary>
        public string FormatWrapTopBottom { get => "\uF28B"; }
        /// <summary>
        /// Icon forum
        /// </summary>
        public string Forum { get => "\uF28C"; }
        /// <summary>
        /// Icon forward
        /// </summary>
        public string Forward { get => "\uF28D"; }
        /// <summary>
        /// Icon foursquare
        /// </summary>
        public string Foursquare { get => "\uF28E"; }
        /// <summary>
        /// Icon fridge-outline
        /// </summary>
        public string FridgeOutline { get => "\uF28F"; }
        /// <summary>
        /// Icon fridge
        /// </summary>
        public string Fridge { get => "\uF290"; }
        /// <summary>
        /// Icon fridge-top
        /// </summary>
        public string FridgeTop { get => "\uF291"; }
        /// <summary>
        /// Icon fridge-bottom
        /// </summary>
        public string FridgeBottom { get => "\uF292"; }
        /// <summary>
        /// Icon fullscreen
        /// </summary>
        public string Fullscreen { get => "\uF293"; }
        /// <summary>
        /// Icon fullscreen-exit
        /// </summary>
        public string FullscreenExit { get => "\uF294"; }
        /// <summary>
        /// Icon function
        /// </summary>
        public string Function { get => "\uF295"; }
        /// <summary>
        /// Icon gamepad
        /// </summary>
        public string Gamepad { get => "\uF296"; }
        /// <summary>
        /// Icon gamepad-variant
        /// </summary>
        public string GamepadVariant { get => "\uF297"; }
        /// <summary>
        /// Icon gas-station
        /// </summary>
        public string GasStation { get => "\uF298"; }
        /// <summary>
        /// Icon gate
        /// </summary>
        public string Gate { get => "\uF299"; }
        /// <summary>
        /// Icon gauge
        /// </summary>
        public string Gauge { get => "\uF29A"; }
        /// <summary>
        /// Icon gavel
        /// </summary>
        public string Gavel { get => "\uF29B"; }
        /// <summary>
        /// Icon gender-female
        /// </summary>
        public string GenderFemale { get => "\uF29C"; }
        /// <summary>
        /// Icon gender-male
        /// </summary>
        public string GenderMale { get => "\uF29D"; }
        /// <summary>
        /// Icon gender-male-female
        /// </summary>
        public string GenderMaleFemale { get => "\uF29E"; }
        /// <summary>
        /// Icon gender-transgender
        /// </summary>
        public string GenderTransgender { get => "\uF29F"; }
        /// <summary>
        /// Icon ghost
        /// </summary>
        public string Ghost { get => "\uF2A0"; }
        /// <summary>
        /// Icon gift-outline
        /// </summary>
        public string GiftOutline { get => "\uF2A1"; }
        /// <summary>
        /// Icon git
        /// </summary>
        public string Git { get => "\uF2A2"; }
        /// <summary>
        /// Icon github-box
        /// </summary>
        public string GithubBox { get => "\uF2A3"; }
        /// <summary>
        /// Icon github-circle
        /// </summary>
        public string GithubCircle { get => "\uF2A4"; }
        /// <summary>
        /// Icon glass-flute
        /// </summary>
        public string GlassFlute { get => "\uF2A5"; }
        /// <summary>
        /// Icon glass-mug
        /// </summary>
        public string GlassMug { get => "\uF2A6"; }
        /// <summary>
        /// Icon glass-stange
        /// </summary>
        public string GlassStange { get => "\uF2A7"; }
        /// <summary>
        /// Icon glass-tulip
        /// </summary>
        public string GlassTulip { get => "\uF2A8"; }
        /// <summary>
        /// Icon glassdoor
        /// </summary>
        public string Glassdoor { get => "\uF2A9"; }
        /// <summary>
        /// Icon glasses
        /// </summary>
        public string Glasses { get => "\uF2AA"; }
        /// <summary>
        /// Icon gmail
        /// </summary>
        public string Gmail { get => "\uF2AB"; }
        /// <summary>
        /// Icon gnome
        /// </summary>
        public string Gnome { get => "\uF2AC"; }
        /// <summary>
        /// Icon google
        /// </summary>
        public string Google { get => "\uF2AD"; }
        /// <summary>
        /// Icon google-cardboard
        /// </summary>
        public string GoogleCardboard { get => "\uF2AE"; }
        /// <summary>
        /// Icon google-chrome
        /// </summary>
        public string GoogleChrome { get => "\uF2AF"; }
        /// <summary>
        /// Icon google-circles
        /// </summary>
        public string GoogleCircles { get => "\uF2B0"; }
        /// <summary>
        /// Icon google-circles-communities
        /// </summary>
        public string GoogleCirclesCommunities { get => "\uF2B1"; }
        /// <summary>
        /// Icon google-circles-extended
        /// </summary>
        public string GoogleCirclesExtended { get => "\uF2B2"; }
        /// <summary>
        /// Icon google-circles-group
        /// </summary>
        public string GoogleCirclesGroup { get => "\uF2B3"; }
        /// <summary>
        /// Icon google-controller
        /// </summary>
        public string GoogleController { get => "\uF2B4"; }
        /// <summary>
        /// Icon google-controller-off
        /// </summary>
        public string GoogleControllerOff { get => "\uF2B5"; }
        /// <summary>
        /// Icon google-drive
        /// </summary>
        public string GoogleDrive { get => "\uF2B6"; }
        /// <summary>
        /// Icon google-earth
        /// </summary>
        public string GoogleEarth { get => "\uF2B7"; }
        /// <summary>
        /// Icon google-glass
        /// </summary>
        public string GoogleGlass { get => "\uF2B8"; }
        /// <summary>
        /// Icon google-nearby
        /// </summary>
        public string GoogleNearby { get => "\uF2B9"; }
        /// <summary>
        /// Icon google-pages
        /// </summary>
        public string GooglePages { get => "\uF2BA"; }
        /// <summary>
        /// Icon google-physical-web
        /// </summary>
        public string GooglePhysicalWeb { get => "\uF2BB"; }
        /// <summary>
        /// Icon google-play
        /// </summary>
        public string GooglePlay { get => "\uF2BC"; }
        /// <summary>
        /// Icon google-plus
        /// </summary>
        public string GooglePlus { get => "\uF2BD"; }
        /// <summary>
        /// Icon google-plus-box
        /// </summary>
        public string GooglePlusBox { get => "\uF2BE"; }
        /// <summary>
        /// Icon google-translate
        /// </summary>
        public string GoogleTranslate { get => "\uF2BF"; }
        /// <summary>
        /// Icon google-classroom
        /// </summary>
        public string GoogleClassroom { get => "\uF2C0"; }
        /// <summary>
        /// Icon grid
        /// </summary>
        public string Grid { get => "\uF2C1"; }
        /// <summary>
        /// Icon grid-off
        /// </summary>
        public string GridOff { get => "\uF2C2"; }
        /// <summary>
        /// Icon group
        /// </summary>
        public string Group { get => "\uF2C3"; }
        /// <summary>
        /// Icon guitar-electric
        /// </summary>
        public string GuitarElectric { get => "\uF2C4"; }
        /// <summary>
        /// Icon guitar-pick
        /// </summary>
        public string GuitarPick { get => "\uF2C5"; }
        /// <summary>
        /// Icon guitar-pick-outline
        /// </summary>
        public string GuitarPickOutline { get => "\uF2C6"; }
        /// <summary>
        /// Icon hand-pointing-right
        /// </summary>
        public string HandPointingRight { get => "\uF2C7"; }
        /// <summary>
        /// Icon hanger
        /// </summary>
        public string Hanger { get => "\uF2C8"; }
        /// <summary>
        /// Icon hangouts
        /// </summary>
        public string GoogleHangouts { get => "\uF2C9"; }
        /// <summary>
        /// Icon harddisk
        /// </summary>
        public string Harddisk { get => "\uF2CA"; }
        /// <summary>
        /// Icon headphones
        /// </summary>
        public string Headphones { get => "\uF2CB"; }
        /// <summary>
        /// Icon headphones-box
        /// </summary>
        public string HeadphonesBox { get => "\uF2CC"; }
        /// <summary>
        /// Icon headphones-settings
        /// </summary>
        public string HeadphonesSettings { get => "\uF2CD"; }
        /// <summary>
        /// Icon headset
        /// </summary>
        public string Headset { get => "\uF2CE"; }
        /// <summary>
        /// Icon headset-dock
        /// </summary>
        public string HeadsetDock { get => "\uF2CF"; }
        /// <summary>
        /// Icon headset-off
        /// </summary>
        public string HeadsetOff { get => "\uF2D0"; }
        /// <summary>
        /// Icon heart
        /// </summary>
        public string Heart { get => "\uF2D1"; }
        /// <summary>
        /// Icon heart-box
        /// </summary>
        public string HeartBox { get => "\uF2D2"; }
        /// <summary>
        /// Icon heart-box-outline
        /// </summary>
        public string HeartBoxOutline { get => "\uF2D3"; }
        /// <summary>
        /// Icon heart-broken
        /// </summary>
        public string HeartBroken { get => "\uF2D4"; }
        /// <summary>
        /// Icon heart-outline
        /// </summary>
        public string HeartOutline { get => "\uF2D5"; }
        /// <summary>
        /// Icon help
        /// </summary>
        public string Help { get => "\uF2D6"; }
        /// <summary>
        /// Icon help-circle
        /// </summary>
        public string HelpCircle { get => "\uF2D7"; }
        /// <summary>
        /// Icon hexagon
        /// </summary>
        public string Hexagon { get => "\uF2D8"; }
        /// <summary>
        /// Icon hexagon-outline
        /// </summary>
        public string HexagonOutline { get => "\uF2D9"; }
        /// <summary>
        /// Icon history
        /// </summary>
        public string History { get => "\uF2DA"; }
        /// <summary>
        /// Icon hololens
        /// </summary>
        public string Hololens { get => "\uF2DB"; }
        /// <summary>
        /// Icon home
        /// </summary>
        public string Home { get => "\uF2DC"; }
        /// <summary>
        /// Icon home-modern
        /// </summary>
        public string HomeModern { get => "\uF2DD"; }
        /// <summary>
        /// Icon home-variant
        /// </summary>
        public string HomeVariant { get => "\uF2DE"; }
        /// <summary>
        /// Icon hops
        /// </summary>
        public string Hops { get => "\uF2DF"; }
        /// <summary>
        /// Icon hospital
        /// </summary>
        public string Hospital { get => "\uF2E0"; }
        /// <summary>
        /// Icon hospital-building
        /// </summary>
        public string HospitalBuilding { get => "\uF2E1"; }
        /// <summary>
        /// Icon hospital-marker
        /// </summary>
        public string HospitalMarker { get => "\uF2E2"; }
        /// <summary>
        /// Icon hotel
        /// </summary>
        public string Hotel { get => "\uF2E3"; }
        /// <summary>
        /// Icon houzz
        /// </summary>
        public string Houzz { get => "\uF2E4"; }
        /// <summary>
        /// Icon houzz-box
        /// </summary>
        public string HouzzBox { get => "\uF2E5"; }
        /// <summary>
        /// Icon human
        /// </summary>
        public string Human { get => "\uF2E6"; }
        /// <summary>
        /// Icon human-child
        /// </summary>
        public string HumanChild { get => "\uF2E7"; }
        /// <summary>
        /// Icon human-male-female
        /// </summary>
        public string HumanMaleFemale { get => "\uF2E8"; }
        /// <summary>
        /// Icon image
        /// </summary>
        public string Image { get => "\uF2E9"; }
        /// <summary>
        /// Icon image-album
        /// </summary>
        public string ImageAlbum { get => "\uF2EA"; }
        /// <summary>
        /// Icon image-area
        /// </summary>
        public string ImageArea { get => "\uF2EB"; }
        /// <summary>
        /// Icon image-area-close
        /// </summary>
        public string ImageAreaClose { get => "\uF2EC"; }
        /// <summary>
        /// Icon image-broken
        /// </summary>
        public string ImageBroken { get => "\uF2ED"; }
        /// <summary>
        /// Icon image-broken-variant
        /// </summary>
        public string ImageBrokenVariant { get => "\uF2EE"; }
        /// <summary>
        /// Icon image-filter
        /// </summary>
        public string ImageFilter { get => "\uF2EF"; }
        /// <summary>
        /// Icon image-filter-black-white
        /// </summary>
        public string ImageFilterBlackWhite { get => "\uF2F0"; }
        /// <summary>
        /// Icon image-filter-center-focus
        /// </summary>
        public string ImageFilterCenterFocus { get => "\uF2F1"; }
        /// <summary>
        /// Icon image-filter-center-focus-weak
        /// </summary>
        public string ImageFilterCenterFocusWeak { get => "\uF2F2"; }
        /// <summary>
        /// Icon image-filter-drama
        /// </summary>
        public string ImageFilterDrama { get => "\uF2F3"; }
        /// <summary>
        /// Icon image-filter-frames
        /// </summary>
        public string ImageFilterFrames { get => "\uF2F4"; }
        /// <summary>
        /// Icon image-filter-hdr
        /// </summary>
        public string ImageFilterHdr { get => "\uF2F5"; }
        /// <summary>
        /// Icon image-filter-none
        /// </summary>
        public string ImageFilterNone { get => "\uF2F6"; }
        /// <summary>
        /// Icon image-filter-tilt-shift
        /// </summary>
        public string ImageFilterTiltShift { get => "\uF2F7"; }
        /// <summary>
        /// Icon image-filter-vintage
        /// </summary>
        public string ImageFilterVintage { get => "\uF2F8"; }
        /// <summary>
        /// Icon image-multiple
        /// </summary>
        public string ImageMultiple { get => "\uF2F9"; }
        /// <summary>
        /// Icon import
        /// </summary>
        public string Import { get => "\uF2FA"; }
        /// <summary>
        /// Icon inbox-arrow-down
        /// </summary>
        public string InboxArrowDown { get => "\uF2FB"; }
        /// <summary>
        /// Icon information
        /// </summary>
        public string Information { get => "\uF2FC"; }
        /// <summary>
        /// Icon information-outline
        /// </summary>
        public string InformationOutline { get => "\uF2FD"; }
        /// <summary>
        /// Icon instagram
        /// </summary>
        public string Instagram { get => "\uF2FE"; }
        /// <summary>
        /// Icon instapaper
        /// </summary>
        public string Instapaper { get => "\uF2FF"; }
        /// <summary>
        /// Icon internet-explorer
        /// </summary>
        public string InternetExplorer { get => "\uF300"; }
        /// <summary>
        /// Icon invert-colors
        /// </summary>
        public string InvertColors { get => "\uF301"; }
        /// <summary>
        /// Icon jeepney
        /// </summary>
        public string Jeepney { get => "\uF302"; }
        /// <summary>
        /// Icon jira
        /// </summary>
        public string Jira { get => "\uF303"; }
        /// <summary>
        /// Icon jsfiddle
        /// </summary>
        public string Jsfiddle { get => "\uF304"; }
        /// <summary>
        /// Icon keg
        /// </summary>
        public string Keg { get => "\uF305"; }
        /// <summary>
        /// Icon key
        /// </summary>
        public string Key { get => "\uF306"; }
        /// <summary>
        /// Icon key-change
        /// </summary>
        public string KeyChange { get => "\uF307"; }
        /// <summary>
        /// Icon key-minus
        /// </summary>
        public string KeyMinus { get => "\uF308"; }
        /// <summary>
        /// Icon key-plus
        /// </summary>
        public string KeyPlus { get => "\uF309"; }
        /// <summary>
        /// Icon key-remove
        /// </summary>
        public string KeyRemove { get => "\uF30A"; }
        /// <summary>
        /// Icon key-variant
        /// </summary>
        public string KeyVariant { get => "\uF30B"; }
        /// <summary>
        /// Icon keyboard
        /// </summary>
        public string Keyboard { get => "\uF30C"; }
        /// <summary>
        /// Icon keyboard-backspace
        /// </summary>
        public string KeyboardBackspace { get => "\uF30D"; }
        /// <summary>
        /// Icon keyboard-caps
        /// </summary>
        public string KeyboardCaps { get => "\uF30E"; }
        /// <summary>
        /// Icon keyboard-close
        /// </summary>
        public string KeyboardClose { get => "\uF30F"; }
        /// <summary>
        /// Icon keyboard-off
        /// </summary>
        public string KeyboardOff { get => "\uF310"; }
        /// <summary>
        /// Icon keyboard-return
        /// </summary>
        public string KeyboardReturn { get => "\uF311"; }
        /// <summary>
        /// Icon keyboard-tab
        /// </summary>
        public string KeyboardTab { get => "\uF312"; }
        /// <summary>
        /// Icon keyboard-variant
        /// </summary>
        public string KeyboardVariant { get => "\uF313"; }
        /// <summary>
        /// Icon kodi
        /// </summary>
        public string Kodi { get => "\uF314"; }
        /// <summary>
        /// Icon label
        /// </summary>
        public string Label { get => "\uF315"; }
        /// <summary>
        /// Icon label-outline
        /// </summary>
        public string LabelOutline { get => "\uF316"; }
        /// <summary>
        /// Icon lan
        /// </summary>
        public string Lan { get => "\uF317"; }
        /// <summary>
        /// Icon lan-connect
        /// </summary>
        public string LanConnect { get => "\uF318"; }
        /// <summary>
        /// Icon lan-disconnect
        /// </summary>
        public string LanDisconnect { get => "\uF319"; }
        /// <summary>
        /// Icon lan-pending
        /// </summary>
        public string LanPending { get => "\uF31A"; }
        /// <summary>
        /// Icon language-csharp
        /// </summary>
        public string LanguageCsharp { get => "\uF31B"; }
        /// <summary>
        /// Icon language-css3
        /// </summary>
        public string LanguageCss3 { get => "\uF31C"; }
        /// <summary>
        /// Icon language-html5
        /// </summary>
        public string LanguageHtml5 { get => "\uF31D"; }
        /// <summary>
        /// Icon language-javascript
        /// </summary>
        public string LanguageJavascript { get => "\uF31E"; }
        /// <summary>
        /// Icon language-php
        /// </summary>
        public string LanguagePhp { get => "\uF31F"; }
        /// <summary>
        /// Icon language-python
        /// </summary>
        public string LanguagePython { get => "\uF320"; }
        /// <summary>
        /// Icon language-python-text
        /// </summary>
        public string LanguagePythonText { get => "\uF321"; }
        /// <summary>
        /// Icon laptop
        /// </summary>
        public string Laptop { get => "\uF322"; }
        /// <summary>
        /// Icon laptop-chromebook
        /// </summary>
        public string LaptopChromebook { get => "\uF323"; }
        /// <summary>
        /// Icon laptop-mac
        /// </summary>
        public string LaptopMac { get => "\uF324"; }
        /// <summary>
        /// Icon laptop-windows
        /// </summary>
        public string LaptopWindows { get => "\uF325"; }
        /// <summary>
        /// Icon lastfm
        /// </summary>
        public string Lastfm { get => "\uF326"; }
        /// <summary>
        /// Icon launch
        /// </summary>
        public string Launch { get => "\uF327"; }
        /// <summary>
        /// Icon layers
        /// </summary>
        public string Layers { get => "\uF328"; }
        /// <summary>
        /// Icon layers-off
        /// </summary>
        public string LayersOff { get => "\uF329"; }
        /// <summary>
        /// Icon leaf
        /// </summary>
        public string Leaf { get => "\uF32A"; }
        /// <summary>
        /// Icon led-off
        /// </summary>
        public string LedOff { get => "\uF32B"; }
        /// <summary>
        /// Icon led-on
        /// </summary>
        public string LedOn { get => "\uF32C"; }
        /// <summary>
        /// Icon led-outline
        /// </summary>
        public string LedOutline { get => "\uF32D"; }
        /// <summary>
        /// Icon led-variant-off
        /// </summary>
        public string LedVariantOff { get => "\uF32E"; }
        /// <summary>
        /// Icon led-variant-on
        /// </summary>
        public string LedVariantOn { get => "\uF32F"; }


    }
}
