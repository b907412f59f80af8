// Stand-in for POS for .NET: the enums the UDM adapter uses, with their UnifiedPOS 1.12 values.
using System;

namespace Microsoft.PointOfService
{
    public enum BarCodeSymbology
    {
        Unknown = 0,
        Upca = 101,
        Upce = 102,
        EanJan8 = 103,
        EanJan13 = 104,
        TF = 105,
        Itf = 106,
        Codabar = 107,
        Code39 = 108,
        Code93 = 109,
        Code128 = 110,
        Upcas = 111,
        Upces = 112,
        Upcd1 = 113,
        Upcd2 = 114,
        Upcd3 = 115,
        Upcd4 = 116,
        Upcd5 = 117,
        Ean8S = 118,
        Ean13S = 119,
        Ean128 = 120,
        Ocra = 121,
        Ocrb = 122,
        Code128Parsed = 123,
        Rss14 = 131,
        RssExpanded = 132,
        Gs1DataBar = 131,
        Gs1DataBarExpanded = 132,
        Gs1DataBarStackedOmnidirectional = 133,
        Gs1DataBarExpandedStacked = 134,
        Cca = 151,
        Ccb = 152,
        Ccc = 153,
        Pdf417 = 201,
        Maxicode = 202,
        DataMatrix = 203,
        QRCode = 204,
        MicroQRCode = 205,
        Aztec = 206,
        MicroPDF417 = 207,
        Other = 501,
    }

    public enum BarCodeTextPosition
    {
        None = -11,
        Above = -12,
        Below = -13,
    }

    public enum BeltDirection
    {
        Backward = 1,
        Forward = 2,
    }

    public enum BeltMotionStatus
    {
        Forward = 1,
        Backward = 2,
        Stopped = 3,
        Emergency = 4,
        MotorFault = 5,
    }

    public enum CashChangerFullStatus
    {
        OK = 0,
        Full = 21,
        NearFull = 22,
    }

    public enum CashChangerStatus
    {
        OK = 0,
        Empty = 11,
        NearEmpty = 12,
        Jam = 31,
    }

    public enum CashCountType
    {
        Coin = 1,
        Bill = 2,
    }

    public enum CashDepositAction
    {
        Change = 1,
        NoChange = 2,
        Repay = 3,
    }

    public enum CashDepositPause
    {
        Pause = 11,
        Restart = 12,
    }

    public enum CashDepositStatus
    {
        Start = 1,
        End = 2,
        None = 3,
        Count = 4,
        Jam = 5,
    }

    public enum CharacterSetCapability
    {
        Numeric = 0,
        Alpha = 1,
        Kana = 10,
        Kanji = 11,
        Unicode = 997,
        Ascii = 998,
        Ansi = 999,
        Windows = 999,
    }

    public enum CheckCountryCode
    {
        Usa = 1,
        Canada = 2,
        Mexico = 3,
        Unknown = 99,
    }

    public enum CheckType
    {
        Personal = 1,
        Business = 2,
        Unknown = 99,
    }

    public enum CompareFirmwareResult
    {
        Older = 1,
        Same = 2,
        Newer = 3,
        Different = 4,
        Unknown = 5,
    }

    public enum ControlState
    {
        Closed = 1,
        Idle = 2,
        Busy = 3,
        Error = 4,
    }

    public enum DeviceAuthenticationLevel
    {
        NotSupported = 0,
        Optional = 1,
        Required = 2,
    }

    public enum DeviceAuthenticationProtocol
    {
        None = 0,
        ChallengeResponse = 1,
    }

    public enum DisplayBlink
    {
        None = 0,
        All = 1,
        Each = 2,
    }

    // The CapCursorType bit mask (DISP_CCT_*).
    [Flags]
    public enum DisplayCursors
    {
        None = 0,
        Fixed = 0x01,
        Block = 0x02,
        HalfBlock = 0x04,
        Underline = 0x08,
        Reverse = 0x10,
        Other = 0x20,
        Blink = 0x40,
    }

    public enum DisplayMarqueeFormat
    {
        Walk = 0,
        Place = 1,
    }

    public enum DisplayMarqueeType
    {
        None = 0,
        Up = 1,
        Down = 2,
        Left = 3,
        Right = 4,
        Init = 5,
    }

    public enum DisplayReadBack
    {
        None = 0,
        Single = 1,
    }

    public enum DisplayReverse
    {
        None = 0,
        All = 1,
        Each = 2,
    }

    public enum DisplayScrollText
    {
        Up = 1,
        Down = 2,
        Left = 3,
        Right = 4,
    }

    public enum DisplaySetDescriptor
    {
        Off = 0,
        On = 1,
        Blink = 2,
    }

    public enum DisplayTextMode
    {
        Normal = 0,
        Blink = 1,
        Reverse = 2,
        BlinkReverse = 3,
    }

    public enum EncryptionAlgorithm
    {
        None = 1,
        TripleDeaDukpt = 2,
    }

    public enum ErrorCode
    {
        Success = 0,
        Closed = 101,
        Claimed = 102,
        NotClaimed = 103,
        NoService = 104,
        Disabled = 105,
        Illegal = 106,
        NoHardware = 107,
        Offline = 108,
        NoExist = 109,
        Exists = 110,
        Failure = 111,
        Timeout = 112,
        Busy = 113,
        Extended = 114,
        Deprecated = 115,
    }

    public enum ErrorLocus
    {
        Output = 1,
        Input = 2,
        InputData = 3,
    }

    public enum ErrorResponse
    {
        Retry = 11,
        Clear = 12,
        ContinueInput = 13,
    }

    public enum FiscalAdjustment
    {
        AmountDiscount = 1,
        AmountSurcharge = 2,
        PercentageDiscount = 3,
        PercentageSurcharge = 4,
        CouponAmountDiscount = 5,
        CouponPercentageDiscount = 6,
    }

    public enum FiscalAdjustmentType
    {
        Discount = 1,
        Surcharge = 2,
    }

    public enum FiscalContractorId
    {
        First = 1,
        Second = 2,
        Single = 3,
    }

    [Flags]
    public enum FiscalCountryCodes
    {
        Brazil = 0x00000001,
        Greece = 0x00000002,
        Hungary = 0x00000004,
        Italy = 0x00000008,
        Poland = 0x00000010,
        Turkey = 0x00000020,
        Russia = 0x00000040,
        Bulgaria = 0x00000080,
        Romania = 0x00000100,
        CzechRepublic = 0x00000200,
        Ukraine = 0x00000400,
        Sweden = 0x00000800,
        Other = 0x40000000,
    }

    public enum FiscalCurrency
    {
        BrazilianCruceiro = 1,
        BulgarianLev = 2,
        Euro = 3,
        GreekDrachma = 4,
        HungarianForint = 5,
        ItalianLira = 6,
        PolishZloty = 7,
        RomanianLeu = 8,
        RussianRouble = 9,
        TurkishLira = 10,
        CzechianKoruna = 11,
        UkrainianHryvnia = 12,
        SwedishKrona = 13,
        Other = 200,
    }

    public enum FiscalData
    {
        CurrentTotal = 1,
        DailyTotal = 2,
        ReceiptNumber = 3,
        Refund = 4,
        NotPaid = 5,
        NumberOfVoidedReceipts = 6,
        ZReport = 7,
        GrandTotal = 8,
        PrinterId = 9,
        Firmware = 10,
        Restart = 11,
        RefundVoid = 12,
        NumberOfConfigurationBlocks = 13,
        NumberOfCurrencyBlocks = 14,
        NumberOfHeaderBlocks = 15,
        NumberOfResetBlocks = 16,
        NumberOfVatBlocks = 17,
        FiscalDocument = 18,
        FiscalDocumentVoid = 19,
        FiscalReceipt = 20,
        FiscalReceiptVoid = 21,
        NonFiscalDocument = 22,
        NonFiscalDocumentVoid = 23,
        NonFiscalReceipt = 24,
        SimplifiedInvoice = 25,
        Tender = 26,
        LineCount = 27,
        DescriptionLength = 28,
    }

    public enum FiscalDateType
    {
        Configuration = 1,
        EndOfDay = 2,
        Reset = 3,
        RealTimeClock = 4,
        VatChange = 5,
        Start = 6,
    }

    public enum FiscalErrorLevel
    {
        None = 1,
        Recoverable = 2,
        Fatal = 3,
        Blocked = 4,
    }

    public enum FiscalMessageType
    {
        Advance = 1,
        AdvancePaid = 2,
        AmountToBePaid = 3,
        AmountToBePaidBack = 4,
        Card = 5,
        CardNumber = 6,
        CardType = 7,
        Cash = 8,
        Cashier = 9,
        CashRegisterNumber = 10,
        Change = 11,
        Cheque = 12,
        ClientNumber = 13,
        ClientSignature = 14,
        CounterState = 15,
        CreditCard = 16,
        Currency = 17,
        CurrencyValue = 18,
        Deposit = 19,
        DepositReturned = 20,
        DotLine = 21,
        DriverNumber = 22,
        EmptyLine = 23,
        FreeText = 24,
        FreeTextWithDayLimit = 25,
        GivenDiscount = 26,
        LocalCredit = 27,
        MileageKilometers = 28,
        Note = 29,
        Paid = 30,
        PayIn = 31,
        PointGranted = 32,
        PointsBonus = 33,
        PointsReceipt = 34,
        PointsTotal = 35,
        Profited = 36,
        Rate = 37,
        RegisterNumber = 38,
        ShiftNumber = 39,
        StateOfAnAccount = 40,
        Subscription = 41,
        Table = 42,
        ThankYouForLoyalty = 43,
        TransactionNumber = 44,
        ValidTo = 45,
        Voucher = 46,
        VoucherPaid = 47,
        VoucherValue = 48,
        WithDiscount = 49,
        WithoutUplift = 50,
    }

    public enum FiscalPrinterState
    {
        Monitor = 1,
        FiscalReceipt = 2,
        FiscalReceiptTotal = 3,
        FiscalReceiptEnding = 4,
        FiscalDocument = 5,
        FixedOutput = 6,
        ItemList = 7,
        Locked = 8,
        NonFiscal = 9,
        Report = 10,
    }

    [Flags]
    public enum FiscalPrinterStations
    {
        Journal = 1,
        Receipt = 2,
        JournalReceipt = 3,
        Slip = 4,
        JournalSlip = 5,
        ReceiptSlip = 6,
    }

    public enum FiscalReceiptStation
    {
        Receipt = 1,
        Slip = 2,
    }

    public enum FiscalReceiptType
    {
        CashIn = 1,
        CashOut = 2,
        Generic = 3,
        Sales = 4,
        Service = 5,
        SimpleInvoice = 6,
        Refund = 7,
    }

    public enum FiscalSlipSelection
    {
        FullLength = 1,
        Validation = 2,
    }

    public enum FiscalTotalizer
    {
        Gross = 1,
        Net = 2,
        Discount = 3,
        DiscountVoid = 4,
        Item = 5,
        ItemVoid = 6,
        NotPaid = 7,
        Refund = 8,
        RefundVoid = 9,
        SubtotalDiscount = 10,
        SubtotalDiscountVoid = 11,
        SubtotalSurcharges = 12,
        SubtotalSurchargesVoid = 13,
        Surcharge = 14,
        SurchargeVoid = 15,
        Vat = 16,
        VatCategory = 17,
    }

    public enum FiscalTotalizerType
    {
        Document = 1,
        Day = 2,
        Receipt = 3,
        Grand = 4,
    }

    public enum HealthCheckLevel
    {
        Internal = 1,
        External = 2,
        Interactive = 3,
    }

    public enum KeyboardEventType
    {
        Down = 1,
        DownUp = 2,
    }

    public enum KeyEvent
    {
        Down = 1,
        Up = 2,
    }

    public enum KeylockType
    {
        Standard = 1,
        Electronic = 2,
    }

    public enum MapMode
    {
        Dots = 1,
        Twips = 2,
        English = 3,
        Metric = 4,
    }

    public enum MsrErrorReporting
    {
        Card = 0,
        Track = 1,
    }

    [Flags]
    public enum MsrTracks
    {
        None = 0,
        Track1 = 1,
        Track2 = 2,
        Tracks12 = 3,
        Track3 = 4,
        Tracks13 = 5,
        Tracks23 = 6,
        Tracks123 = 7,
        Track4 = 8,
        Tracks14 = 9,
        Tracks24 = 10,
        Tracks124 = 11,
        Tracks34 = 12,
        Tracks134 = 13,
        Tracks234 = 14,
        Tracks1234 = 15,
    }

    [Flags]
    public enum PageModeDescriptors
    {
        None = 0,
        Bitmap = 0x01,
        Barcode = 0x02,
        BitmapRotate = 0x04,
        BarcodeRotate = 0x08,
        Opaque = 0x10,
    }

    public enum PageModePrintControl
    {
        PageMode = 1,
        PrintSave = 2,
        Normal = 3,
        Cancel = 4,
    }

    public enum PageModePrintDirection
    {
        None = 0,
        LeftToRight = 1,
        BottomToTop = 2,
        RightToLeft = 3,
        TopToBottom = 4,
    }

    public enum PowerNotification
    {
        Disabled = 0,
        Enabled = 1,
    }

    public enum PowerReporting
    {
        None = 0,
        Standard = 1,
        Advanced = 2,
    }

    public enum PowerSource
    {
        NotAvailable = 1,
        AC = 2,
        Battery = 3,
        Backup = 4,
    }

    public enum PowerState
    {
        Unknown = 2000,
        Online = 2001,
        Off = 2002,
        Offline = 2003,
        OffOffline = 2004,
    }

    // A rotation, optionally ORed with Barcode or Bitmap.
    [Flags]
    public enum PrintRotation
    {
        Normal = 0x0001,
        Right90 = 0x0101,
        Left90 = 0x0102,
        Rotate180 = 0x0103,
        Barcode = 0x1000,
        Bitmap = 0x2000,
    }

    public enum PrinterCartridgeNotify
    {
        Disabled = 0,
        Enabled = 1,
    }

    [Flags]
    public enum PrinterCartridgeSensors
    {
        None = 0,
        Removed = 0x01,
        Empty = 0x02,
        NearEnd = 0x04,
        Cleaning = 0x08,
    }

    [Flags]
    public enum PrinterCartridgeStates
    {
        OK = 0,
        Removed = 0x01,
        Empty = 0x02,
        NearEnd = 0x04,
        Cleaning = 0x08,
        Unknown = 0x10000000,
    }

    [Flags]
    public enum PrinterColors
    {
        None = 0,
        Primary = 0x00000001,
        Custom1 = 0x00000002,
        Custom2 = 0x00000004,
        Custom3 = 0x00000008,
        Custom4 = 0x00000010,
        Custom5 = 0x00000020,
        Custom6 = 0x00000040,
        Cyan = 0x00000100,
        Magenta = 0x00000200,
        Yellow = 0x00000400,
        Full = unchecked((int)0x80000000),
    }

    public enum PrinterErrorLevel
    {
        None = 1,
        Recoverable = 2,
        Fatal = 3,
    }

    public enum PrinterLogoLocation
    {
        Top = 1,
        Bottom = 2,
    }

    [Flags]
    public enum PrinterMarkFeeds
    {
        None = 0,
        Takeup = 1,
        Cutter = 2,
        CurrentTopOfForm = 4,
        NextTopOfForm = 8,
    }

    public enum PrinterSide
    {
        Unknown = 0,
        Side1 = 1,
        Side2 = 2,
        Opposite = 3,
    }

    [Flags]
    public enum PrinterStation
    {
        None = 0,
        Journal = 1,
        Receipt = 2,
        Slip = 4,
        TwoReceiptJournal = 0x8003,
        TwoSlipJournal = 0x8005,
        TwoSlipReceipt = 0x8006,
    }

    public enum PrinterTransactionControl
    {
        Transaction = 11,
        Normal = 12,
    }

    [Flags]
    public enum RFIDProtocols
    {
        EpcClass0 = 0x00000001,
        RFIDSdt0Plus = 0x00000002,
        EpcClass1 = 0x00000004,
        EpcClass1Gen2 = 0x00000008,
        EpcClass2 = 0x00000010,
        Iso14443A = 0x00001000,
        Iso14443B = 0x00002000,
        Iso15693 = 0x00003000,
        Iso180006B = 0x00004000,
        Other = 0x01000000,
        All = 0x40000000,
    }

    [Flags]
    public enum RFIDReadOptions
    {
        FullUserData = 0x01,
        PartialUserData = 0x02,
        TagId = 0x10,
        IdAndFullUserData = 0x11,
        IdAndPartialUserData = 0x12,
    }

    public enum ReportType
    {
        Ordinal = 1,
        Date = 2,
        EndOfDayOrdinal = 3,
    }

    public enum Rotation
    {
        Normal = 0x0001,
        Right90 = 0x0101,
        Left90 = 0x0102,
        Rotate180 = 0x0103,
    }

    // Not sent as an int: the adapter maps it to a statistic name prefix.
    public enum StatisticCategories
    {
        Upos = 1,
        Manufacturer = 2,
        All = 3,
    }

    public enum StatusNotify
    {
        Disabled = 1,
        Enabled = 2,
    }

    public enum SystemStateChangeReason
    {
        Request = 1,
        Allow = 2,
        Deny = 3,
    }

    [Flags]
    public enum UpsChargeStates
    {
        Full = 0x01,
        Warning = 0x02,
        Low = 0x04,
        Critical = 0x08,
    }

    public enum WeightUnit
    {
        Gram = 1,
        Kilogram = 2,
        Ounce = 3,
        Pound = 4,
    }

    [Flags]
    public enum WriteTagSections
    {
        None = 0,
        IdOnly = 1,
        UserData = 2,
        All = 3,
    }
}
