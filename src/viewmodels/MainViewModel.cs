/*
 * Binds the screen to the device jobs and reports each outcome through Status and Message. Read
 * and Write build a CommunicationContext over the shared connector and the current device, and run
 * their port command on a worker thread through Run. Open and Save use file dialogs and the XML
 * serializer directly on the UI thread. After a successful read or open, a new
 * CommunicationViewModel is built on device.Port. Open also replaces the device itself, so later
 * writes and saves use the loaded one.
 */
using System;
using System.Threading.Tasks;
using ElineApp.access;
using ElineApp.commands;
using ElineApp.common;
using ElineApp.model;
using ElineApp.serialization;
using Microsoft.Win32;
using Prism.Commands;
using Prism.Mvvm;

namespace ElineApp.viewmodels
{
    /// <summary>
    /// Joins the screen to the device jobs: read and write over one connector for the program's
    /// life, and open and save as XML.
    /// </summary>
    internal class MainViewModel : BindableBase
    {
        private const string XML_FILTER = "XML files (*.xml)|*.xml";

        private readonly SCommAccess sCommAccess = new SCommAccess();
        private readonly Connector connector;
        /// <summary>
        /// Starts with a fresh port, so Write and Save have something to work on before any read or
        /// open.
        /// </summary>
        private Device device = new Device { Port = new CommunicationPort() };
        private StatusType status;
        private string message;

        public DeviceViewModel DeviceViewModel { get; private set; }
        public DelegateCommand ReadCommand { get; private set; }
        public DelegateCommand WriteCommand { get; private set; }
        public DelegateCommand OpenCommand { get; private set; }
        public DelegateCommand SaveCommand { get; private set; }

        public MainViewModel()
        {
            connector = new Connector(sCommAccess);
            DeviceViewModel = new DeviceViewModel { CommunicationViewModel = new CommunicationViewModel(device.Port) };
            ReadCommand = new DelegateCommand(Read);
            WriteCommand = new DelegateCommand(Write);
            OpenCommand = new DelegateCommand(Open);
            SaveCommand = new DelegateCommand(Save);
        }

        public StatusType Status
        {
            get { return status; }
            set { SetProperty(ref status, value); }
        }

        public string Message
        {
            get { return message; }
            set { SetProperty(ref message, value); }
        }

        /// <summary>
        /// The driver is loaded by the first connect, so there is nothing to unload before it.
        /// </summary>
        public void UnloadDriver()
        {
            if (sCommAccess.IsSetup)
            {
                connector.UnloadDriver();
            }
        }

        private async void Read()
        {
            var context = new CommunicationContext { Connector = connector, Device = device };
            // Only a Success result rebuilds the view model; any other result leaves the screen's
            // fields as they were and just shows the message.
            if ((await Run(() => new ReadPortConfigurationCommand().Execute(context))).Type == ResultType.Success)
            {
                DeviceViewModel.CommunicationViewModel = new CommunicationViewModel(device.Port);
            }
        }

        private async void Write()
        {
            var sbusSelected = DeviceViewModel.CommunicationViewModel.ProtocolViewModel.SbusSelected;
            // The protocol chosen on screen decides which of the Sbus and Modbus blocks is
            // written; the station block is written every time.
            var parameters = new DownloadParameters { WriteSbus = sbusSelected, WriteModbus = !sbusSelected, WriteStation = true };
            var context = new CommunicationContext { Connector = connector, Device = device };
            await Run(() => new WritePortConfigurationCommand(parameters).Execute(context));
        }

        private void Open()
        {
            var dialog = new OpenFileDialog { Filter = XML_FILTER };
            // ShowDialog returns a nullable bool, so both false and null count as a cancel.
            if (dialog.ShowDialog() != true)
            {
                Show(new BasicResult(ResultType.Cancel));
                return;
            }
            var result = new Deserializer().Deserialize(dialog.FileName);
            if (result.Type == ResultType.Success)
            {
                device = (Device)result.ResultValue;
                DeviceViewModel.CommunicationViewModel = new CommunicationViewModel(device.Port);
            }
            Show(result);
        }

        private void Save()
        {
            var dialog = new SaveFileDialog { Filter = XML_FILTER };
            Show(dialog.ShowDialog() == true ? new Serializer().Serialize(device, dialog.FileName) : new BasicResult(ResultType.Cancel));
        }

        /// <summary>
        /// Runs a device command off the UI thread, showing Processing until its result comes.
        /// </summary>
        private async Task<IResult> Run(Func<IResult> command)
        {
            Status = StatusType.Processing;
            // Status is set before the command starts; the await then resumes on the UI thread,
            // where Show sets the bound properties.
            var result = await Task.Run(command);
            Show(result);
            return result;
        }

        /// <summary>
        /// Enum.Parse throws if a ResultType name has no StatusType counterpart, so the two enums
        /// must keep matching names.
        /// </summary>
        private void Show(IResult result)
        {
            // StatusType keeps ResultType's names, so the result maps on by name.
            Status = (StatusType)Enum.Parse(typeof(StatusType), result.Type.ToString());
            Message = result.Message;
        }
    }
}
