/*
 * Builds a CommunicationPort with no device behind it and checks the edge values of three ranged
 * fields. It then selects through ProtocolViewModel and records the PropertyChanged names that
 * come back.
 */
using System.Collections.Generic;
using ElineApp.model;
using ElineApp.viewmodels;
using Xunit;

namespace ElineApp.Tests
{
    /// <summary>
    /// The editing rules that load under Mono: the value fields' ranges and the protocol switch.
    /// </summary>
    public class EditingTests
    {
        [Fact]
        public void FieldsKeepTheirRangesAndTheProtocolSwitchFollowsTheSelection()
        {
            var port = new CommunicationPort();
            Assert.False(port.StationNumber.IsValid(0u));
            Assert.False(port.StationNumber.IsValid(256u));
            Assert.True(port.StationNumber.IsValid(255u));
            Assert.True(port.TnDelay.IsValid(15000u));
            Assert.False(port.TnDelay.IsValid(15001u));
            Assert.True(port.TsDelay.IsValid(15000u));
            Assert.False(port.TsDelay.IsValid(15001u));

            var protocol = new ProtocolViewModel(port);
            var changed = new List<string>();
            protocol.Protocol.PropertyChanged += (sender, args) => changed.Add(args.PropertyName);

            // Items[1] is the Modbus entry, so this should change the selection and raise exactly
            // one notice.
            protocol.Protocol.SelectedItem = protocol.Protocol.Items[1];

            Assert.Equal(new[] { "SelectedItem" }, changed);
            Assert.Equal("Modbus", port.Protocol.SelectedItem.Id);
            Assert.False(protocol.SbusSelected);

            // A newly constructed item is not taken, so the model keeps Modbus and the list of
            // notices stays at one.
            protocol.Protocol.SelectedItem = new SelectionItem<uint>(1, "Sbus");

            Assert.Single(changed);
            Assert.Equal("Modbus", port.Protocol.SelectedItem.Id);
        }
    }
}
