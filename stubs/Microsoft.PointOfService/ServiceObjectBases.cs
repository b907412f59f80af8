// Stand-in for POS for .NET (Microsoft.PointOfService), which no registry serves: the
// category base classes with the members that the UDM adapter's service objects override.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;

namespace Microsoft.PointOfService
{
    public abstract partial class PosCommon
    {
        public abstract event DirectIOEventHandler DirectIOEvent;
        public abstract event StatusUpdateEventHandler StatusUpdateEvent;
        public abstract bool CapCompareFirmwareVersion { get; }
        public abstract PowerReporting CapPowerReporting { get; }
        public abstract bool CapStatisticsReporting { get; }
        public abstract bool CapUpdateFirmware { get; }
        public abstract bool CapUpdateStatistics { get; }
        public abstract string CheckHealthText { get; }
        public abstract bool Claimed { get; }
        public abstract string DeviceDescription { get; }
        public abstract bool DeviceEnabled { get; set; }
        public abstract string DeviceName { get; }
        public abstract bool FreezeEvents { get; set; }
        public abstract PowerNotification PowerNotify { get; set; }
        public abstract PowerState PowerState { get; }
        public abstract string ServiceObjectDescription { get; }
        public abstract Version ServiceObjectVersion { get; }
        public abstract ControlState State { get; }
        public abstract string CheckHealth(HealthCheckLevel level);
        public abstract void Claim(int timeout);
        public abstract void Close();
        public abstract CompareFirmwareResult CompareFirmwareVersion(string firmwareFileName);
        public abstract DirectIOData DirectIO(int command, int data, object obj);
        public abstract void Open();
        public abstract void Release();
        public abstract void ResetStatistic(string statistic);
        public abstract void ResetStatistics(StatisticCategories statistics);
        public abstract void ResetStatistics(string[] statistics);
        public abstract void ResetStatistics();
        public abstract string RetrieveStatistic(string statistic);
        public abstract string RetrieveStatistics(StatisticCategories statistics);
        public abstract string RetrieveStatistics();
        public abstract void UpdateFirmware(string firmwareFileName);
        public abstract void UpdateStatistic(string name, object value);
        public abstract void UpdateStatistics(StatisticCategories statistics, object value);
        public abstract void UpdateStatistics(Statistic[] statistics);
    }

    public abstract class Belt : PosCommon
    {
        public abstract bool AutoStopBackward { get; set; }
        public abstract int AutoStopBackwardDelayTime { get; set; }
        public abstract int AutoStopBackwardItemCount { get; }
        public abstract bool AutoStopForward { get; set; }
        public abstract int AutoStopForwardDelayTime { get; set; }
        public abstract int AutoStopForwardItemCount { get; }
        public abstract bool CapAutoStopBackward { get; }
        public abstract bool CapAutoStopBackwardItemCount { get; }
        public abstract bool CapAutoStopForward { get; }
        public abstract bool CapAutoStopForwardItemCount { get; }
        public abstract bool CapLightBarrierBackward { get; }
        public abstract bool CapLightBarrierForward { get; }
        public abstract bool CapMoveBackward { get; }
        public abstract bool CapSecurityFlapBackward { get; }
        public abstract bool CapSecurityFlapForward { get; }
        public abstract int CapSpeedStepsBackward { get; }
        public abstract int CapSpeedStepsForward { get; }
        public abstract bool LightBarrierBackwardInterrupted { get; }
        public abstract bool LightBarrierForwardInterrupted { get; }
        public abstract BeltMotionStatus MotionStatus { get; }
        public abstract bool SecurityFlapBackwardOpened { get; }
        public abstract bool SecurityFlapForwardOpened { get; }
        public abstract void AdjustItemCount(BeltDirection direction, int count);
        public abstract void MoveBackward(int speed);
        public abstract void MoveForward(int speed);
        public abstract void ResetBelt();
        public abstract void ResetItemCount(BeltDirection direction);
        public abstract string RetrieveStatistics(string[] statistics);
        public abstract void StopBelt();
    }

    public abstract class CashChanger : PosCommon
    {
        public abstract event DataEventHandler DataEvent;
        public abstract bool AsyncMode { get; set; }
        public abstract int AsyncResultCode { get; }
        public abstract int AsyncResultCodeExtended { get; }
        public abstract bool CapDeposit { get; }
        public abstract bool CapDepositDataEvent { get; }
        public abstract bool CapDiscrepancy { get; }
        public abstract bool CapEmptySensor { get; }
        public abstract bool CapFullSensor { get; }
        public abstract bool CapJamSensor { get; }
        public abstract bool CapNearEmptySensor { get; }
        public abstract bool CapNearFullSensor { get; }
        public abstract bool CapPauseDeposit { get; }
        public abstract bool CapRealTimeData { get; }
        public abstract bool CapRepayDeposit { get; }
        public abstract CashUnits CurrencyCashList { get; }
        public abstract string CurrencyCode { get; set; }
        public abstract string[] CurrencyCodeList { get; }
        public abstract int CurrentExit { get; set; }
        public abstract int CurrentService { get; set; }
        public abstract int DataCount { get; }
        public abstract bool DataEventEnabled { get; set; }
        public abstract int DepositAmount { get; }
        public abstract CashUnits DepositCashList { get; }
        public abstract string[] DepositCodeList { get; }
        public abstract CashCount[] DepositCounts { get; }
        public abstract CashDepositStatus DepositStatus { get; }
        public abstract int DeviceExits { get; }
        public abstract CashChangerStatus DeviceStatus { get; }
        public abstract CashUnits ExitCashList { get; }
        public abstract CashChangerFullStatus FullStatus { get; }
        public abstract bool RealTimeDataEnabled { get; set; }
        public abstract int ServiceCount { get; }
        public abstract ServiceIndex ServiceIndex { get; }
        public abstract void AdjustCashCounts(IEnumerable<CashCount> cashCounts);
        public abstract void BeginDeposit();
        public abstract void ClearInput();
        public abstract void DispenseCash(CashCount[] cashCounts);
        public abstract void DispenseChange(int amount);
        public abstract void EndDeposit(CashDepositAction success);
        public abstract void FixDeposit();
        public abstract void PauseDeposit(CashDepositPause control);
        public abstract CashCounts ReadCashCounts();
        public abstract string RetrieveStatistics(string[] statistics);
    }

    public abstract class CashDrawer : PosCommon
    {
        public abstract bool CapStatus { get; }
        public abstract bool CapStatusMultiDrawerDetect { get; }
        public abstract bool DrawerOpened { get; }
        public abstract void OpenDrawer();
        public abstract string RetrieveStatistics(string[] statistics);
        public abstract void WaitForDrawerClose(int beepTimeout, int beepFrequency, int beepDuration, int beepDelay);
    }

    public abstract class FiscalPrinter : PosCommon
    {
        public abstract event DeviceErrorEventHandler ErrorEvent;
        public abstract event OutputCompleteEventHandler OutputCompleteEvent;
        public abstract FiscalCurrency ActualCurrency { get; }
        public abstract string AdditionalHeader { get; set; }
        public abstract string AdditionalTrailer { get; set; }
        public abstract int AmountDecimalPlaces { get; }
        public abstract bool AsyncMode { get; set; }
        public abstract bool CapAdditionalHeader { get; }
        public abstract bool CapAdditionalLines { get; }
        public abstract bool CapAdditionalTrailer { get; }
        public abstract bool CapAmountAdjustment { get; }
        public abstract bool CapChangeDue { get; }
        public abstract bool CapCheckTotal { get; }
        public abstract bool CapCoverSensor { get; }
        public abstract bool CapDoubleWidth { get; }
        public abstract bool CapDuplicateReceipt { get; }
        public abstract bool CapEmptyReceiptIsVoidable { get; }
        public abstract bool CapFiscalReceiptStation { get; }
        public abstract bool CapFiscalReceiptType { get; }
        public abstract bool CapFixedOutput { get; }
        public abstract bool CapHasVatTable { get; }
        public abstract bool CapIndependentHeader { get; }
        public abstract bool CapItemList { get; }
        public abstract bool CapJrnEmptySensor { get; }
        public abstract bool CapJrnNearEndSensor { get; }
        public abstract bool CapJrnPresent { get; }
        public abstract bool CapMultiContractor { get; }
        public abstract bool CapNonFiscalMode { get; }
        public abstract bool CapOnlyVoidLastItem { get; }
        public abstract bool CapOrderAdjustmentFirst { get; }
        public abstract bool CapPackageAdjustment { get; }
        public abstract bool CapPercentAdjustment { get; }
        public abstract bool CapPositiveAdjustment { get; }
        public abstract bool CapPositiveSubtotalAdjustment { get; }
        public abstract bool CapPostPreLine { get; }
        public abstract bool CapPowerLossReport { get; }
        public abstract bool CapPredefinedPaymentLines { get; }
        public abstract bool CapRecEmptySensor { get; }
        public abstract bool CapRecNearEndSensor { get; }
        public abstract bool CapRecPresent { get; }
        public abstract bool CapReceiptNotPaid { get; }
        public abstract bool CapRemainingFiscalMemory { get; }
        public abstract bool CapReservedWord { get; }
        public abstract bool CapSetCurrency { get; }
        public abstract bool CapSetHeader { get; }
        public abstract bool CapSetPosId { get; }
        public abstract bool CapSetStoreFiscalId { get; }
        public abstract bool CapSetTrailer { get; }
        public abstract bool CapSetVatTable { get; }
        public abstract bool CapSlpEmptySensor { get; }
        public abstract bool CapSlpFiscalDocument { get; }
        public abstract bool CapSlpFullSlip { get; }
        public abstract bool CapSlpNearEndSensor { get; }
        public abstract bool CapSlpPresent { get; }
        public abstract bool CapSlpValidation { get; }
        public abstract bool CapSubAmountAdjustment { get; }
        public abstract bool CapSubPercentAdjustment { get; }
        public abstract bool CapSubtotal { get; }
        public abstract bool CapTotalizerType { get; }
        public abstract bool CapTrainingMode { get; }
        public abstract bool CapValidateJournal { get; }
        public abstract bool CapXReport { get; }
        public abstract string ChangeDue { get; set; }
        public abstract bool CheckTotal { get; set; }
        public abstract FiscalContractorId ContractorId { get; set; }
        public abstract FiscalCountryCodes CountryCode { get; }
        public abstract bool CoverOpen { get; }
        public abstract FiscalDateType DateType { get; set; }
        public abstract bool DayOpened { get; }
        public abstract int DescriptionLength { get; }
        public abstract bool DuplicateReceipt { get; set; }
        public abstract FiscalErrorLevel ErrorLevel { get; }
        public abstract int ErrorOutId { get; }
        public abstract FiscalPrinterState ErrorState { get; }
        public abstract FiscalPrinterStations ErrorStation { get; }
        public abstract string ErrorString { get; }
        public abstract FiscalReceiptStation FiscalReceiptStation { get; set; }
        public abstract FiscalReceiptType FiscalReceiptType { get; set; }
        public abstract bool FlagWhenIdle { get; set; }
        public abstract bool JrnEmpty { get; }
        public abstract bool JrnNearEnd { get; }
        public abstract int MessageLength { get; }
        public abstract FiscalMessageType MessageType { get; set; }
        public abstract int NumHeaderLines { get; }
        public abstract int NumTrailerLines { get; }
        public abstract int NumVatRates { get; }
        public abstract int OutputId { get; }
        public abstract string PostLine { get; set; }
        public abstract string PreLine { get; set; }
        public abstract string[] PredefinedPaymentLines { get; }
        public abstract FiscalPrinterState PrinterState { get; }
        public abstract int QuantityDecimalPlaces { get; }
        public abstract int QuantityLength { get; }
        public abstract bool RecEmpty { get; }
        public abstract bool RecNearEnd { get; }
        public abstract int RemainingFiscalMemory { get; }
        public abstract string ReservedWord { get; }
        public abstract FiscalSlipSelection SlipSelection { get; set; }
        public abstract bool SlpEmpty { get; }
        public abstract bool SlpNearEnd { get; }
        public abstract FiscalTotalizerType TotalizerType { get; set; }
        public abstract bool TrainingModeActive { get; }
        public abstract void BeginFiscalDocument(int documentAmount);
        public abstract void BeginFiscalReceipt(bool printHeader);
        public abstract void BeginFixedOutput(FiscalReceiptStation station, int documentType);
        public abstract void BeginInsertion(int timeout);
        public abstract void BeginItemList(int vatID);
        public abstract void BeginNonFiscal();
        public abstract void BeginRemoval(int timeout);
        public abstract void BeginTraining();
        public abstract void ClearError();
        public abstract void ClearOutput();
        public abstract void EndFiscalDocument();
        public abstract void EndFiscalReceipt(bool printHeader);
        public abstract void EndFixedOutput();
        public abstract void EndInsertion();
        public abstract void EndItemList();
        public abstract void EndNonFiscal();
        public abstract void EndRemoval();
        public abstract void EndTraining();
        public abstract FiscalDataItem GetData(FiscalData dataItem, int optArgs);
        public abstract DateTime GetDate();
        public abstract string GetTotalizer(int vatId, FiscalTotalizer totalizer);
        public abstract int GetVatEntry(int vatID, int optArgs);
        public abstract void PrintDuplicateReceipt();
        public abstract void PrintFiscalDocumentLine(string documentLine);
        public abstract void PrintFixedOutput(int documentType, int lineNumber, string data);
        public abstract void PrintNormal(FiscalPrinterStations station, string data);
        public abstract void PrintPeriodicTotalsReport(DateTime date1, DateTime date2);
        public abstract void PrintPowerLossReport();
        public abstract void PrintRecCash(decimal amount);
        public abstract void PrintRecItem(string description, decimal price, int quantity, int vatInfo, decimal unitPrice, string unitName);
        public abstract void PrintRecItemAdjustment(FiscalAdjustment adjustmentType, string description, decimal amount, int vatInfo);
        public abstract void PrintRecItemAdjustmentVoid(FiscalAdjustment adjustmentType, string description, decimal amount, int vatInfo);
        public abstract void PrintRecItemFuel(string description, decimal price, int quantity, int vatInfo, decimal unitPrice, string unitName, decimal specialTax, string specialTaxName);
        public abstract void PrintRecItemFuelVoid(string description, decimal price, int vatInfo, decimal specialTax);
        public abstract void PrintRecItemRefund(string description, decimal amount, int quantity, int vatInfo, decimal unitAmount, string unitName);
        public abstract void PrintRecItemRefundVoid(string description, decimal amount, int quantity, int vatInfo, decimal unitAmount, string unitName);
        public abstract void PrintRecItemVoid(string description, decimal price, int quantity, int vatInfo, decimal unitPrice, string unitName);
        public abstract void PrintRecMessage(string message);
        public abstract void PrintRecNotPaid(string description, decimal amount);
        public abstract void PrintRecPackageAdjustVoid(FiscalAdjustmentType adjustmentType, IEnumerable<VatInfo> vatAdjustment);
        public abstract void PrintRecPackageAdjustment(FiscalAdjustmentType adjustmentType, string description, IEnumerable<VatInfo> vatAdjustment);
        public abstract void PrintRecRefund(string description, decimal amount, int vatInfo);
        public abstract void PrintRecRefundVoid(string description, decimal amount, int vatInfo);
        public abstract void PrintRecSubtotal(decimal amount);
        public abstract void PrintRecSubtotalAdjustVoid(FiscalAdjustment adjustmentType, decimal amount);
        public abstract void PrintRecSubtotalAdjustment(FiscalAdjustment adjustmentType, string description, decimal amount);
        public abstract void PrintRecTaxId(string taxID);
        public abstract void PrintRecTotal(decimal total, decimal payment, string description);
        public abstract void PrintRecVoid(string description);
        public abstract void PrintReport(ReportType reportType, string startNum, string endNum);
        public abstract void PrintXReport();
        public abstract void PrintZReport();
        public abstract void ResetPrinter();
        public abstract string RetrieveStatistics(string [] statistics);
        public abstract void SetCurrency(FiscalCurrency newCurrency);
        public abstract void SetDate(DateTime date);
        public abstract void SetHeaderLine(int lineNumber, string text, bool doubleWidth);
        public abstract void SetPosId(string pOSID, string cashierID);
        public abstract void SetStoreFiscalId(string iD);
        public abstract void SetTrailerLine(int lineNumber, string text, bool doubleWidth);
        public abstract void SetVatTable();
        public abstract void SetVatValue(int vatID, string vatValue);
        public abstract void VerifyItem(string itemName, int vatID);
    }

    public abstract class Keylock : PosCommon
    {
        public abstract KeylockType CapKeylockType { get; }
        public abstract byte[] ElectronicKeyValue { get; }
        public abstract int KeyPosition { get; }
        public abstract int PositionCount { get; }
        public abstract string RetrieveStatistics(string[] statistics);
        public abstract void WaitForKeylockChange(int keyPosition, int timeout);
    }

    public abstract class LineDisplay : PosCommon
    {
        public abstract int BlinkRate { get; set; }
        public abstract bool CapBitmap { get; }
        public abstract DisplayBlink CapBlink { get; }
        public abstract bool CapBlinkRate { get; }
        public abstract bool CapBrightness { get; }
        public abstract CharacterSetCapability CapCharacterSet { get; }
        public abstract DisplayCursors CapCursorType { get; }
        public abstract bool CapCustomGlyph { get; }
        public abstract bool CapDescriptors { get; }
        public abstract bool CapHMarquee { get; }
        public abstract bool CapICharWait { get; }
        public abstract bool CapMapCharacterSet { get; }
        public abstract DisplayReadBack CapReadBack { get; }
        public abstract DisplayReverse CapReverse { get; }
        public abstract bool CapScreenMode { get; }
        public abstract bool CapVMarquee { get; }
        public abstract int CharacterSet { get; set; }
        public abstract int[] CharacterSetList { get; }
        public abstract int Columns { get; }
        public abstract int CurrentWindow { get; set; }
        public abstract int CursorColumn { get; set; }
        public abstract int CursorRow { get; set; }
        public abstract DisplayCursors CursorType { get; set; }
        public abstract bool CursorUpdate { get; set; }
        public abstract RangeOfCharacters[] CustomGlyphList { get; }
        public abstract int DeviceBrightness { get; set; }
        public abstract int DeviceColumns { get; }
        public abstract int DeviceDescriptors { get; }
        public abstract int DeviceRows { get; }
        public abstract int DeviceWindows { get; }
        public abstract int GlyphHeight { get; }
        public abstract int GlyphWidth { get; }
        public abstract int InterCharacterWait { get; set; }
        public abstract bool MapCharacterSet { get; set; }
        public abstract DisplayMarqueeFormat MarqueeFormat { get; set; }
        public abstract int MarqueeRepeatWait { get; set; }
        public abstract DisplayMarqueeType MarqueeType { get; set; }
        public abstract int MarqueeUnitWait { get; set; }
        public abstract int MaximumX { get; }
        public abstract int MaximumY { get; }
        public abstract int Rows { get; }
        public abstract int ScreenMode { get; set; }
        public abstract DisplayScreenMode[] ScreenModeList { get; }
        public abstract void ClearDescriptors();
        public abstract void ClearText();
        public abstract void CreateWindow(int viewportRow, int viewportColumn, int viewportHeight, int viewportWidth, int windowHeight, int windowWidth);
        public abstract void DefineGlyph(int glyphCode, byte[] glyph);
        public abstract void DestroyWindow();
        public abstract void DisplayBitmap(string fileName, int alignmentX, int alignmentY);
        public abstract void DisplayBitmap(string fileName, int width, int alignmentX, int alignmentY);
        public abstract void DisplayText(string data, DisplayTextMode attribute);
        public abstract void DisplayText(string data);
        public abstract void DisplayTextAt(int row, int column, string data);
        public abstract void DisplayTextAt(int row, int column, string data, DisplayTextMode attribute);
        public abstract int ReadCharacterAtCursor();
        public abstract void RefreshWindow(int window);
        public abstract string RetrieveStatistics(string[] statistics);
        public abstract void ScrollText(DisplayScrollText direction, int units);
        public abstract void SetBitmap(int bitmapNumber, string fileName, int alignmentX, int alignmentY);
        public abstract void SetBitmap(int bitmapNumber, string fileName, int width, int alignmentX, int alignmentY);
        public abstract void SetDescriptor(int descriptor, DisplaySetDescriptor attribute);
    }

    public abstract class Micr : PosCommon
    {
        public abstract event DataEventHandler DataEvent;
        public abstract event DeviceErrorEventHandler ErrorEvent;
        public abstract string AccountNumber { get; }
        public abstract string Amount { get; }
        public abstract bool AutoDisable { get; set; }
        public abstract string BankNumber { get; }
        public abstract bool CapValidationDevice { get; }
        public abstract CheckType CheckType { get; }
        public abstract CheckCountryCode CountryCode { get; }
        public abstract int DataCount { get; }
        public abstract bool DataEventEnabled { get; set; }
        public abstract string Epc { get; }
        public abstract string RawData { get; }
        public abstract string SerialNumber { get; }
        public abstract string TransitNumber { get; }
        public abstract void BeginInsertion(int timeout);
        public abstract void BeginRemoval(int timeout);
        public abstract void ClearInput();
        public abstract void ClearInputProperties();
        public abstract void EndInsertion();
        public abstract void EndRemoval();
        public abstract string RetrieveStatistics(string[] statistics);
    }

    public abstract class Msr : PosCommon
    {
        public abstract event DataEventHandler DataEvent;
        public abstract event DeviceErrorEventHandler ErrorEvent;
        public abstract string AccountNumber { get; }
        public abstract byte[] AdditionalSecurityInformation { get; }
        public abstract bool AutoDisable { get; set; }
        public abstract string CapCardAuthentication { get; }
        public abstract EncryptionAlgorithm CapDataEncryption { get; }
        public abstract DeviceAuthenticationLevel CapDeviceAuthentication { get; }
        public abstract bool CapIso { get; }
        public abstract bool CapJisOne { get; }
        public abstract bool CapJisTwo { get; }
        public abstract bool CapTrackDataMasking { get; }
        public abstract bool CapTransmitSentinels { get; }
        public abstract MsrTracks CapWritableTracks { get; }
        public abstract byte[] CardAuthenticationData { get; }
        public abstract int CardAuthenticationDataLength { get; }
        public abstract ReadOnlyCollection<string> CardPropertyList { get; }
        public abstract string CardType { get; }
        public abstract ReadOnlyCollection<string> CardTypeList { get; }
        public abstract int DataCount { get; }
        public abstract EncryptionAlgorithm DataEncryptionAlgorithm { get; set; }
        public abstract bool DataEventEnabled { get; set; }
        public abstract bool DecodeData { get; set; }
        public abstract bool DeviceAuthenticated { get; }
        public abstract DeviceAuthenticationProtocol DeviceAuthenticationProtocol { get; }
        public abstract int EncodingMaxLength { get; }
        public abstract MsrErrorReporting ErrorReportingType { get; set; }
        public abstract string ExpirationDate { get; }
        public abstract string FirstName { get; }
        public abstract string MiddleInitial { get; }
        public abstract bool ParseDecodeData { get; set; }
        public abstract string ServiceCode { get; }
        public abstract string Suffix { get; }
        public abstract string Surname { get; }
        public abstract string Title { get; }
        public abstract byte[] Track1Data { get; }
        public abstract byte[] Track1DiscretionaryData { get; }
        public abstract byte[] Track1EncryptedData { get; }
        public abstract int Track1EncryptedDataLength { get; }
        public abstract byte[] Track2Data { get; }
        public abstract byte[] Track2DiscretionaryData { get; }
        public abstract byte[] Track2EncryptedData { get; }
        public abstract int Track2EncryptedDataLength { get; }
        public abstract byte[] Track3Data { get; }
        public abstract byte[] Track3EncryptedData { get; }
        public abstract int Track3EncryptedDataLength { get; }
        public abstract byte[] Track4Data { get; }
        public abstract byte[] Track4EncryptedData { get; }
        public abstract int Track4EncryptedDataLength { get; }
        public abstract MsrTracks TracksToRead { get; set; }
        public abstract MsrTracks TracksToWrite { get; set; }
        public abstract bool TransmitSentinels { get; set; }
        public abstract string WriteCardType { get; set; }
        public abstract void AuthenticateDevice(byte[] response);
        public abstract void ClearInput();
        public abstract void ClearInputProperties();
        public abstract void DeauthenticateDevice(byte[] response);
        public abstract string RetrieveCardProperty(string name);
        public abstract byte[] RetrieveDeviceAuthenticationData();
        public abstract string RetrieveStatistics(string[] statistics);
        public abstract void UpdateKey(string key, string keyName);
        public abstract void WriteTracks(byte[] track1Data, byte[] track2Data, byte[] track3Data, byte[] track4Data, int timeout);
    }

    public abstract class PosKeyboard : PosCommon
    {
        public abstract event DataEventHandler DataEvent;
        public abstract event DeviceErrorEventHandler ErrorEvent;
        public abstract bool AutoDisable { get; set; }
        public abstract bool CapKeyUp { get; }
        public abstract int DataCount { get; }
        public abstract bool DataEventEnabled { get; set; }
        public abstract KeyboardEventType EventTypes { get; set; }
        public abstract int PosKeyData { get; }
        public abstract KeyEvent PosKeyEventType { get; }
        public abstract void ClearInput();
        public abstract string RetrieveStatistics(string[] statistics);
    }

    public abstract class PosPower : PosCommon
    {
        public abstract int BatteryCapacityRemaining { get; }
        public abstract int BatteryCriticallyLowThreshold { get; set; }
        public abstract int BatteryLowThreshold { get; set; }
        public abstract bool CapBatteryCapacityRemaining { get; }
        public abstract bool CapFanAlarm { get; }
        public abstract bool CapHeatAlarm { get; }
        public abstract bool CapQuickCharge { get; }
        public abstract bool CapRestartPos { get; }
        public abstract bool CapShutdownPos { get; }
        public abstract bool CapStandbyPos { get; }
        public abstract bool CapSuspendPos { get; }
        public abstract UpsChargeStates CapUpsChargeState { get; }
        public abstract bool CapVariableBatteryCriticallyLowThreshold { get; }
        public abstract bool CapVariableBatteryLowThreshold { get; }
        public abstract int EnforcedShutdownDelayTime { get; set; }
        public abstract int PowerFailDelayTime { get; }
        public abstract PowerSource PowerSource { get; }
        public abstract bool QuickChargeMode { get; }
        public abstract int QuickChargeTime { get; }
        public abstract UpsChargeStates UpsChargeState { get; }
        public abstract void RestartPos();
        public abstract string RetrieveStatistics(string[] statistics);
        public abstract void ShutdownPos();
        public abstract void StandbyPos(SystemStateChangeReason reason);
        public abstract void SuspendPos(SystemStateChangeReason reason);
    }

    public abstract class PosPrinter : PosCommon
    {
        public abstract event DeviceErrorEventHandler ErrorEvent;
        public abstract event OutputCompleteEventHandler OutputCompleteEvent;
        public abstract bool AsyncMode { get; set; }
        public abstract CharacterSetCapability CapCharacterSet { get; }
        public abstract bool CapConcurrentJrnRec { get; }
        public abstract bool CapConcurrentJrnSlp { get; }
        public abstract bool CapConcurrentPageMode { get; }
        public abstract bool CapConcurrentRecSlp { get; }
        public abstract bool CapCoverSensor { get; }
        public abstract bool CapJrn2Color { get; }
        public abstract bool CapJrnBold { get; }
        public abstract PrinterCartridgeSensors CapJrnCartridgeSensor { get; }
        public abstract PrinterColors CapJrnColor { get; }
        public abstract bool CapJrnDHigh { get; }
        public abstract bool CapJrnDWide { get; }
        public abstract bool CapJrnDWideDHigh { get; }
        public abstract bool CapJrnEmptySensor { get; }
        public abstract bool CapJrnItalic { get; }
        public abstract bool CapJrnNearEndSensor { get; }
        public abstract bool CapJrnPresent { get; }
        public abstract bool CapJrnUnderline { get; }
        public abstract bool CapMapCharacterSet { get; }
        public abstract bool CapRec2Color { get; }
        public abstract bool CapRecBarCode { get; }
        public abstract bool CapRecBitmap { get; }
        public abstract bool CapRecBold { get; }
        public abstract PrinterCartridgeSensors CapRecCartridgeSensor { get; }
        public abstract PrinterColors CapRecColor { get; }
        public abstract bool CapRecDHigh { get; }
        public abstract bool CapRecDWide { get; }
        public abstract bool CapRecDWideDHigh { get; }
        public abstract bool CapRecEmptySensor { get; }
        public abstract bool CapRecItalic { get; }
        public abstract bool CapRecLeft90 { get; }
        public abstract PrinterMarkFeeds CapRecMarkFeed { get; }
        public abstract bool CapRecNearEndSensor { get; }
        public abstract bool CapRecPageMode { get; }
        public abstract bool CapRecPaperCut { get; }
        public abstract bool CapRecPresent { get; }
        public abstract bool CapRecRight90 { get; }
        public abstract bool CapRecRotate180 { get; }
        public abstract bool CapRecStamp { get; }
        public abstract bool CapRecUnderline { get; }
        public abstract bool CapSlp2Color { get; }
        public abstract bool CapSlpBarCode { get; }
        public abstract bool CapSlpBitmap { get; }
        public abstract bool CapSlpBold { get; }
        public abstract bool CapSlpBothSidesPrint { get; }
        public abstract PrinterCartridgeSensors CapSlpCartridgeSensor { get; }
        public abstract PrinterColors CapSlpColor { get; }
        public abstract bool CapSlpDHigh { get; }
        public abstract bool CapSlpDWide { get; }
        public abstract bool CapSlpDWideDHigh { get; }
        public abstract bool CapSlpEmptySensor { get; }
        public abstract bool CapSlpFullSlip { get; }
        public abstract bool CapSlpItalic { get; }
        public abstract bool CapSlpLeft90 { get; }
        public abstract bool CapSlpNearEndSensor { get; }
        public abstract bool CapSlpPageMode { get; }
        public abstract bool CapSlpPresent { get; }
        public abstract bool CapSlpRight90 { get; }
        public abstract bool CapSlpRotate180 { get; }
        public abstract bool CapSlpUnderline { get; }
        public abstract bool CapTransaction { get; }
        public abstract PrinterCartridgeNotify CartridgeNotify { get; set; }
        public abstract int CharacterSet { get; set; }
        public abstract int[] CharacterSetList { get; }
        public abstract bool CoverOpen { get; }
        public abstract PrinterErrorLevel ErrorLevel { get; }
        public abstract PrinterStation ErrorStation { get; }
        public abstract string ErrorString { get; }
        public abstract bool FlagWhenIdle { get; set; }
        public abstract string[] FontTypefaceList { get; }
        public abstract PrinterCartridgeStates JrnCartridgeState { get; }
        public abstract PrinterColors JrnCurrentCartridge { get; set; }
        public abstract bool JrnEmpty { get; }
        public abstract bool JrnLetterQuality { get; set; }
        public abstract int JrnLineChars { get; set; }
        public abstract int[] JrnLineCharsList { get; }
        public abstract int JrnLineHeight { get; set; }
        public abstract int JrnLineSpacing { get; set; }
        public abstract int JrnLineWidth { get; }
        public abstract bool JrnNearEnd { get; }
        public abstract bool MapCharacterSet { get; set; }
        public abstract MapMode MapMode { get; set; }
        public abstract int OutputId { get; }
        public abstract Point PageModeArea { get; }
        public abstract PageModeDescriptors PageModeDescriptor { get; }
        public abstract int PageModeHorizontalPosition { get; set; }
        public abstract Rectangle PageModePrintArea { get; set; }
        public abstract PageModePrintDirection PageModePrintDirection { get; set; }
        public abstract PrinterStation PageModeStation { get; set; }
        public abstract int PageModeVerticalPosition { get; set; }
        public abstract Rotation[] RecBarCodeRotationList { get; }
        public abstract Rotation[] RecBitmapRotationList { get; }
        public abstract PrinterCartridgeStates RecCartridgeState { get; }
        public abstract PrinterColors RecCurrentCartridge { get; set; }
        public abstract bool RecEmpty { get; }
        public abstract bool RecLetterQuality { get; set; }
        public abstract int RecLineChars { get; set; }
        public abstract int[] RecLineCharsList { get; }
        public abstract int RecLineHeight { get; set; }
        public abstract int RecLineSpacing { get; set; }
        public abstract int RecLineWidth { get; }
        public abstract int RecLinesToPaperCut { get; }
        public abstract bool RecNearEnd { get; }
        public abstract int RecSidewaysMaxChars { get; }
        public abstract int RecSidewaysMaxLines { get; }
        public abstract Rotation RotateSpecial { get; set; }
        public abstract Rotation[] SlpBarCodeRotationList { get; }
        public abstract Rotation[] SlpBitmapRotationList { get; }
        public abstract PrinterCartridgeStates SlpCartridgeState { get; }
        public abstract PrinterColors SlpCurrentCartridge { get; set; }
        public abstract bool SlpEmpty { get; }
        public abstract bool SlpLetterQuality { get; set; }
        public abstract int SlpLineChars { get; set; }
        public abstract int[] SlpLineCharsList { get; }
        public abstract int SlpLineHeight { get; set; }
        public abstract int SlpLineSpacing { get; set; }
        public abstract int SlpLineWidth { get; }
        public abstract int SlpLinesNearEndToEnd { get; }
        public abstract int SlpMaxLines { get; }
        public abstract bool SlpNearEnd { get; }
        public abstract PrinterSide SlpPrintSide { get; }
        public abstract int SlpSidewaysMaxChars { get; }
        public abstract int SlpSidewaysMaxLines { get; }
        public abstract void BeginInsertion(int timeout);
        public abstract void BeginRemoval(int timeout);
        public abstract void ChangePrintSide(PrinterSide side);
        public abstract void ClearOutput();
        public abstract void ClearPrintArea();
        public abstract void CutPaper(int percentage);
        public abstract void EndInsertion();
        public abstract void EndRemoval();
        public abstract void MarkFeed(PrinterMarkFeeds type);
        public abstract void PageModePrint(PageModePrintControl control);
        public abstract void PrintBarCode(PrinterStation station, string data, BarCodeSymbology symbology, int height, int width, int alignment, BarCodeTextPosition textPosition);
        public abstract void PrintBitmap(PrinterStation station, string fileName, int width, int alignment);
        public abstract void PrintImmediate(PrinterStation station, string data);
        public abstract void PrintMemoryBitmap(PrinterStation station, Bitmap data, int width, int alignment);
        public abstract void PrintNormal(PrinterStation station, string data);
        public abstract void PrintTwoNormal(PrinterStation stations, string data1, string data2);
        public abstract string RetrieveStatistics(string[] statistics);
        public abstract void RotatePrint(PrinterStation station, PrintRotation rotation);
        public abstract void SetBitmap(int bitmapNumber, PrinterStation station, string fileName, int width, int alignment);
        public abstract void SetLogo(PrinterLogoLocation location, string data);
        public abstract void TransactionPrint(PrinterStation station, PrinterTransactionControl control);
        public abstract void ValidateData(PrinterStation station, string data);
    }

    public abstract class RFIDScanner : PosCommon
    {
        public abstract event DataEventHandler DataEvent;
        public abstract event DeviceErrorEventHandler ErrorEvent;
        public abstract event OutputCompleteEventHandler OutputCompleteEvent;
        public abstract bool AutoDisable { get; set; }
        public abstract bool CapContinuousRead { get; }
        public abstract bool CapDisableTag { get; }
        public abstract bool CapLockTag { get; }
        public abstract RFIDProtocols CapMultipleProtocols { get; }
        public abstract bool CapReadTimer { get; }
        public abstract WriteTagSections CapWriteTag { get; }
        public abstract bool ContinuousReadMode { get; }
        public abstract byte[] CurrentTagId { get; }
        public abstract RFIDProtocols CurrentTagProtocol { get; }
        public abstract byte[] CurrentTagUserData { get; }
        public abstract int DataCount { get; }
        public abstract bool DataEventEnabled { get; set; }
        public abstract int OutputId { get; }
        public abstract RFIDProtocols ProtocolMask { get; set; }
        public abstract int ReadTimerInterval { get; set; }
        public abstract int TagCount { get; }
        public abstract void ClearInput();
        public abstract void ClearInputProperties();
        public abstract void ClearOutput();
        public abstract void DisableTag(byte[] tagID, int timeout, byte[] password);
        public abstract void FirstTag();
        public abstract void LockTag(byte[] tagID, int timeout, byte[] password);
        public abstract void NextTag();
        public abstract void PreviousTag();
        public abstract void ReadTags(RFIDReadOptions cmd, byte[] filterID, byte[] filtermask, int start, int length, int timeout, byte[] password);
        public abstract string RetrieveStatistics(string[] statistics);
        public abstract void StartReadTags(RFIDReadOptions cmd, byte[] filterID, byte[] filtermask, int start, int length, byte[] password);
        public abstract void StopReadTags(byte[] password);
        public abstract void WriteTagData(byte[] tagID, byte[] userdata, int start, int timeout, byte[] password);
        public abstract void WriteTagId(byte[] sourceID, byte[] destID, int timeout, byte[] password);
    }

    public abstract class Scale : PosCommon
    {
        public abstract event DataEventHandler DataEvent;
        public abstract event DeviceErrorEventHandler ErrorEvent;
        public abstract bool AsyncMode { get; set; }
        public abstract bool AutoDisable { get; set; }
        public abstract bool CapDisplay { get; }
        public abstract bool CapDisplayText { get; }
        public abstract bool CapPriceCalculating { get; }
        public abstract bool CapStatusUpdate { get; }
        public abstract bool CapTareWeight { get; }
        public abstract bool CapZeroScale { get; }
        public abstract int DataCount { get; }
        public abstract bool DataEventEnabled { get; set; }
        public abstract int MaxDisplayTextChars { get; }
        public abstract decimal MaximumWeight { get; }
        public abstract decimal SalesPrice { get; }
        public abstract decimal ScaleLiveWeight { get; }
        public abstract StatusNotify StatusNotify { get; set; }
        public abstract decimal TareWeight { get; set; }
        public abstract decimal UnitPrice { get; set; }
        public abstract WeightUnit WeightUnit { get; }
        public abstract void ClearInput();
        public abstract void DisplayText(string data);
        public abstract decimal ReadWeight(int timeout);
        public abstract string RetrieveStatistics(string[] statistics);
        public abstract void ZeroScale();
    }

    public abstract class Scanner : PosCommon
    {
        public abstract event DataEventHandler DataEvent;
        public abstract event DeviceErrorEventHandler ErrorEvent;
        public abstract bool AutoDisable { get; set; }
        public abstract int DataCount { get; }
        public abstract bool DataEventEnabled { get; set; }
        public abstract bool DecodeData { get; set; }
        public abstract byte[] ScanData { get; }
        public abstract byte[] ScanDataLabel { get; }
        public abstract BarCodeSymbology ScanDataType { get; }
        public abstract void ClearInput();
        public abstract void ClearInputProperties();
        public abstract string RetrieveStatistics(string[] statistics);
    }

    public abstract class ToneIndicator : PosCommon
    {
        public abstract event DeviceErrorEventHandler ErrorEvent;
        public abstract event OutputCompleteEventHandler OutputCompleteEvent;
        public abstract bool AsyncMode { get; set; }
        public abstract bool CapPitch { get; }
        public abstract bool CapVolume { get; }
        public abstract int InterToneWait { get; set; }
        public abstract int OutputId { get; }
        public abstract int Tone1Duration { get; set; }
        public abstract int Tone1Pitch { get; set; }
        public abstract int Tone1Volume { get; set; }
        public abstract int Tone2Duration { get; set; }
        public abstract int Tone2Pitch { get; set; }
        public abstract int Tone2Volume { get; set; }
        public abstract void ClearOutput();
        public abstract string RetrieveStatistics(string[] statistics);
        public abstract void Sound(int numberOfCycles, int interSoundWait);
        public abstract void SoundImmediate();
    }
}
