/*
 * Models a device's communication settings. CommunicationPort holds each setting as a
 * SelectionProperty, which is a fixed list of value/label items with one selected, or as a
 * ValueProperty with a validator, or as a BoolProperty. The constructor builds the item lists,
 * attaches range validators and applies defaults. The commands, Serializer and Deserializer read
 * and write these properties directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using ElineApp.model.validation;

namespace ElineApp.model
{
    class BoolProperty : IProperty<Boolean>
    {
        public Boolean Value { get; set; }
    }

    class Device
    {
        public CommunicationPort Port { get; set; }

        /// <summary>
        /// The write command refuses a device whose platform id is missing from this static list.
        /// </summary>
        public static List<uint> SupportedPlatformIds = new List<uint> { 5, 6, 7, 8, 9, 10, 13, 14, 15, 16, 17, 18, 19, 25, 26, 27 };

        public Device()
        {
        }
    }

    class CommunicationPort
    {
        public SelectionProperty<uint> Protocol { get; set; }
        public BoolProperty AutoBaud { get; set; }
        public SelectionProperty<uint> BaudRate { get; set; }
        public SelectionProperty<uint> Parity { get; set; }
        public ValueProperty<uint> StationNumber { get; set; }
        public SelectionProperty<uint> StationNumberSelection { get; set; }
        public ValueProperty<uint> TnDelay { get; set; }
        public ValueProperty<uint> TsDelay { get; set; }

        public CommunicationPort()
        {
            Protocol = new SelectionProperty<uint>(GetProtocolItems());
            AutoBaud = new BoolProperty();
            BaudRate = new SelectionProperty<uint>(GetBaudrateItems());
            Parity = new SelectionProperty<uint>(GetParityItems());
            StationNumberSelection = new SelectionProperty<uint>(GetStationNumberSelection());
            // Validators run only when IsValid is called. Assigning Value never checks the range.
            StationNumber = new ValueProperty<uint>() { Validator = new MinMaxValidator<uint>(1, 255) };
            TnDelay = new ValueProperty<uint>() { Validator = new MinMaxValidator<uint>(0, 15000) };
            TsDelay = new ValueProperty<uint>() { Validator = new MinMaxValidator<uint>(0, 15000) };

            // SetDefaults overrides the first-item selection each SelectionProperty constructor
            // already made.
            SetDefaults();
        }

        public void SetDefaults()
        {
            // Protocol items are 1 and 3, so Select(0) finds nothing and returns false. Protocol
            // keeps the Sbus item chosen by its constructor.
            Protocol.Select(0);
            AutoBaud.Value = true;
            // The other defaults are 115200 baud, parity 0 (8E1), station 11, the rotary switch
            // selection, and both delays at 2.
            BaudRate.Select(115200);
            Parity.Select(0);
            StationNumber.Value = 11;
            StationNumberSelection.Select(0);
            TnDelay.Value = 2;
            TsDelay.Value = 2;
        }

        private static List<SelectionItem<uint>> GetStationNumberSelection()
        {
            return new List<SelectionItem<uint>>
            {
                new SelectionItem<uint>(0, "RotarySwitch"),
                new SelectionItem<uint>(1, "Manual")
            };
        }


        /// <summary>
        /// These values are what Protocol.Select receives from the port block and what gets written
        /// back to it.
        /// </summary>
        private static List<SelectionItem<uint>> GetProtocolItems()
        {
            return new List<SelectionItem<uint>>
            {
                new SelectionItem<uint>(1, "Sbus"),
                new SelectionItem<uint>(3, "Modbus")
            };
        }

        private static List<SelectionItem<uint>> GetBaudrateItems()
        {
            return new List<SelectionItem<uint>>
            {
                new SelectionItem<uint>(9600, "9.6k"),
                new SelectionItem<uint>(19200, "19.2k"),
                new SelectionItem<uint>(38400, "38.4k"),
                new SelectionItem<uint>(57600, "57.6k"),
                new SelectionItem<uint>(115200, "115.2k")
            };
        }

        /// <summary>
        /// Parity values 0 to 3 are the numbers stored in the Modbus block. The labels are only for
        /// display.
        /// </summary>
        private static List<SelectionItem<uint>> GetParityItems()
        {
            return new List<SelectionItem<uint>>
            {
                new SelectionItem<uint>(0, "8E1"),
                new SelectionItem<uint>(1, "8O1"),
                new SelectionItem<uint>(2, "8N2"),
                new SelectionItem<uint>(3, "8N1")
            };
        }

    }


    class SelectionProperty<T> : IProperty<T>
    {
        /// <summary>
        /// Verweist auf das ausgewählte Item
        /// </summary>
        public T Value { get { return SelectedItem.Value; } }

        public SelectionItem<T> SelectedItem { get; set; }

        public List<SelectionItem<T>> Items { get; set; }

        public SelectionProperty(List<SelectionItem<T>> items)
        {
            Items = items;

            // select first item
            Select(items[0]);
        }


        public bool Select(SelectionItem<T> item)
        {
            // SelectionItem does not override Equals, so Contains compares references and accepts
            // only items from this list.
            if (Items.Contains(item))
            {
                SelectedItem = item;
                return true;
            }
            return false;
        }


        public bool Select(T value)
        {
            // Matches by value and takes the first match. An unknown value returns false and keeps
            // the previous selection.
            var item = Items.FirstOrDefault(i => i.Value.Equals(value));
            if (item != null)
            {
                return Select(item);
            }
            return false;
        }
    }

    class SelectionItem<T>
    {
        public T Value { get; private set; }
        public string Id { get; private set; }

        public SelectionItem(T value, string id)
        {
            Value = value;
            Id = id;
        }
    }

    class ValueProperty<T> : IProperty<T>, IValidatable
    {
        public T Value { get; set; }

        public IValidator Validator { get; set; }

        public ValueProperty()
        {
            // The default validator accepts any value until a real validator is assigned.
            Validator = new EmptyValidator();
        }

        public bool IsValid()
        {
            return Validator.Validate(Value);
        }

        /// <summary>
        /// Checks a candidate value without assigning it.
        /// </summary>
        public bool IsValid(object val)
        {
            return Validator.Validate(val);
        }
    }
}
