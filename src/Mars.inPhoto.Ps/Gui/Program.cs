/*
 * Entry point for the printer-type application: Main builds a Program and runs it on an STA
 * thread, as Windows Forms requires. Program supplies PsGuiModule as its GUI module, a fixed
 * application code, and the base module settings with PSModuleAppSettings appended.
 */
namespace Mars.inPhoto.Ps.Gui
{
    using Camera;
    using Common.Profiles;
    using Core;
    using System;
    using System.Collections.Generic;

    internal class Program : InphotoApplication<CameraList, ApplicationController>
    {
        public Program() : base(Common.DeviceType.Printer)
        {
        }

        [STAThread]
        public static void Main(string[] args)
        {
            new Program().Run(args);
        }

        protected override InphotoModule<CameraList, ApplicationController> CreateGuiModule()
        {
            return new PsGuiModule(this.GetAppInfo());
        }

        protected override byte GetAppCode()
        {
            return 0x1b;
        }

        protected override ModuleAppSettings[] GetModulesSettings()
        {
            // The base settings stay in front, in their original order, and the PS-specific
            // settings are added last.
            List<ModuleAppSettings> modulesSettings = new List<ModuleAppSettings>(base.GetModulesSettings());
            modulesSettings.Add(new PSModuleAppSettings());
            return modulesSettings.ToArray();
        }
    }
}
