using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Tests.Setting
{
    /// <summary>
    /// What the settings screen's OK (Setting.SaveSetting) hands to the services: the parameter rows,
    /// the label template file and the fixed-width menu files.
    /// </summary>
    public class SettingSaveTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "zalrodex-setting-" + Guid.NewGuid().ToString("N"));

        public SettingSaveTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void SavedParametersCarryTheFormValuesUnderTheLoginStore()
        {
            BaseService.SetLoginStoreId("12");
            parainfo info = new parainfo();
            info.PrinterPort = "COM3";
            info.PosStartTime = "08:00";
            ObservableCollection<Sysparms> rows = new ObservableCollection<Sysparms>();

            ParaSetService.BuildParms(info, rows);

            // One row a parameter, all under the login store and the parameter-set type.
            Assert.Equal(typeof(parainfo).GetProperties().Length, rows.Count);
            Sysparms port = Assert.Single(rows, r => r.Keyid == "PrinterPort");
            Assert.Equal("COM3", port.Keyvalue);
            Assert.Equal(12L, port.Storeid);
            Assert.Equal(Constants.Para_Set, port.Type);
            Assert.Equal(0, port.isServer);
            Assert.Equal("08:00", rows.Single(r => r.Keyid == "PosStartTime").Keyvalue);
        }

        [Fact]
        public void LabelTemplateSavedBySettingsIsReadBack()
        {
            string file = Path.Combine(dir, "label.xml");
            PrnItemInfo saved = new PrnItemInfo();
            foreach (var p in typeof(PrnItemInfo).GetProperties())
            {
                p.SetValue(saved, p.Name + "-1", null);
            }

            PrnRepService.SaveRepByXML(saved, file);
            PrnItemInfo read = new PrnItemInfo();
            PrnRepService.LoadRepByXML(read, file);

            Assert.Equal("RepWidth-1", read.RepWidth);
            Assert.Equal("RepTitlePrn-1", read.RepTitlePrn);
            Assert.Equal("RepDishNamePrn-1", read.RepDishNamePrn);
        }

        [Fact]
        public void MissingLabelTemplateLeavesEveryFieldBlank()
        {
            PrnItemInfo read = new PrnItemInfo();
            read.RepWidth = "40";

            PrnRepService.LoadRepByXML(read, Path.Combine(dir, "none.xml"));

            Assert.All(typeof(PrnItemInfo).GetProperties(), p => Assert.Equal("", p.GetValue(read, null)));
        }

        [Fact]
        public void MenuFileFieldsAreFixedWidth()
        {
            // Codes and prices are filled on the left: product code 5 wide with zeros.
            Assert.Equal("00007", StringExtensions.SubStringByCharLeft("7", 5, "0"));
            // Names are filled with blanks on the right and cut at the width; a Chinese character
            // takes two places.
            Assert.Equal("AB  ", StringExtensions.SubStringByCharRight("AB", 4, " "));
            Assert.Equal("ABCD", StringExtensions.SubStringByCharRight("ABCDEF", 4, " "));
            Assert.Equal("宫保 ", StringExtensions.SubStringByCharRight("宫保鸡丁", 5, " "));
        }

        [Fact]
        public void BaudRateChoicesAreBaudRates()
        {
            // The card reader and scale rates are read back with int.Parse, so every offered rate is a number.
            Assert.Contains("9600", DeviceService.GetBaudRate());
            Assert.All(DeviceService.GetBaudRate().Where(r => r != ""), r => Assert.True(int.TryParse(r, out _), r));
        }
    }
}
