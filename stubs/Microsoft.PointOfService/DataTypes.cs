// Stand-in for POS for .NET: the data types that the UDM adapter builds and reads.
using System;

namespace Microsoft.PointOfService
{
    public struct DirectIOData
    {
        public DirectIOData(int data, object obj)
        {
            Data = data;
            Object = obj;
        }

        public int Data { get; private set; }
        public object Object { get; private set; }
    }

    public struct CashCount
    {
        public CashCount(CashCountType type, int nominalValue, int count)
        {
            Type = type;
            NominalValue = nominalValue;
            Count = count;
        }

        public CashCountType Type { get; private set; }
        public int NominalValue { get; private set; }
        public int Count { get; private set; }
    }

    public struct CashCounts
    {
        public CashCounts(CashCount[] counts, bool discrepancy)
        {
            Counts = counts;
            Discrepancy = discrepancy;
        }

        public CashCount[] Counts { get; private set; }
        public bool Discrepancy { get; private set; }
    }

    public struct CashUnits
    {
        public CashUnits(int[] coins, int[] bills)
        {
            Coins = coins;
            Bills = bills;
        }

        public int[] Coins { get; private set; }
        public int[] Bills { get; private set; }
    }

    public struct FiscalDataItem
    {
        public FiscalDataItem(string data, int itemOption)
        {
            Data = data;
            ItemOption = itemOption;
        }

        public string Data { get; private set; }
        public int ItemOption { get; private set; }
    }

    public struct VatInfo
    {
        public VatInfo(int id, decimal amount)
        {
            Id = id;
            Amount = amount;
        }

        public int Id { get; private set; }
        public decimal Amount { get; private set; }
    }

    public struct RangeOfCharacters
    {
        public RangeOfCharacters(char from, char to)
        {
            From = from;
            To = to;
        }

        public char From { get; private set; }
        public char To { get; private set; }
    }

    public class DisplayScreenMode
    {
        public DisplayScreenMode(int rows, int columns)
        {
            Rows = rows;
            Columns = columns;
        }

        public int Rows { get; private set; }
        public int Columns { get; private set; }
    }

    public struct ServiceIndex
    {
        public ServiceIndex(int indexOfCoinAcceptor, int indexOfCoinDispenser, int indexOfBillAcceptor, int indexOfBillDispenser)
        {
            IndexOfCoinAcceptor = indexOfCoinAcceptor;
            IndexOfCoinDispenser = indexOfCoinDispenser;
            IndexOfBillAcceptor = indexOfBillAcceptor;
            IndexOfBillDispenser = indexOfBillDispenser;
        }

        public int IndexOfCoinAcceptor { get; private set; }
        public int IndexOfCoinDispenser { get; private set; }
        public int IndexOfBillAcceptor { get; private set; }
        public int IndexOfBillDispenser { get; private set; }
    }

    public class Statistic
    {
        public Statistic(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public object Value { get; private set; }
    }

    // Named by the adapter's display helper only.
    public struct EVRWResult { }
    public struct PointCardReadWriteStates { }
    public struct PointCardReceiveLengths { }
    public struct TotalsFileInfo { }
    public struct VideoMode { }
}
