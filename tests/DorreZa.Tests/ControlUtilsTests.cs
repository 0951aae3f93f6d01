/*
 * Checks ControlUtils against fixed device reports and command strings. GetEpData turns a type
 * code, a report string and an endpoint into a ResolveEpData, and each test reads the fields that
 * type fills. The on/off command builders and SetChangeColor are compared to exact strings.
 * GetDeviceIView is checked to return the shared singleton panels. Each test calls the static
 * methods directly, and no test depends on another's calls.
 */
using DorreZa.Core;
using DorreZa.Core.View;
using DorreZa.Utils;
using UnityEngine;
using Xunit;

namespace DorreZa.Tests
{
    // How a device's status report is decoded, which panel a device type opens, and the command strings sent to devices.
    public class ControlUtilsTests
    {
        /// <summary>
        /// In dimmer mode 02 the level is the last byte over 255: 0x02FF gives 255/255 = 1 and on,
        /// while 0x0200 gives 0 and off.
        /// </summary>
        [Theory]
        [InlineData("12", "75", "14", true, 0.75f)]      // curtain: position in percent
        [InlineData("12", "", "14", false, 0f)]          // curtain: empty report is closed
        [InlineData("16", "1", "14", true, 1f)]          // plain on/off
        [InlineData("61", "0", "14", false, 0f)]
        [InlineData("50", "1", "15", true, 1f)]          // on/off read only on the alarm endpoints
        [InlineData("63", "1", "13", false, 0f)]
        [InlineData("90", "02FF", "14", true, 1f)]       // touch switch dimmer mode: level byte over 255
        [InlineData("90", "0200", "14", false, 0f)]
        [InlineData("90", "0901", "14", true, 1f)]       // touch switch on/off mode
        [InlineData("99", "1", "14", false, 0f)]         // unknown type keeps the defaults
        public void GetEpData_DecodesOnOffAndLevel(string type, string data, string ep, bool on, float value)
        {
            ResolveEpData d = ControlUtils.GetEpData(type, data, ep);
            Assert.Equal(on, d._bool);
            // Floats are compared to four decimal places, enough for fractions such as 128/255
            // that need no exact match.
            Assert.Equal(value, d._value, 4);
        }

        /// <summary>
        /// The expected texts are the hex fields scaled. Current 0x03E8 = 1000 gives 1A, voltage
        /// 0x08FC = 2300 gives 230V, frequency 0x01F4 = 500 gives 50HZ, power 0x0003E8 = 1000 gives
        /// 100W and energy 0x07D0 = 2000 gives 2KW.h, joined with underscores in _string.
        /// </summary>
        [Fact]
        public void GetEpData_SocketReportSplitsItsMeterFields()
        {
            // flag at [4]; then current 03E8, voltage 08FC, frequency 01F4, power 0003E8, energy 000007D0 (hex)
            ResolveEpData d = ControlUtils.GetEpData("15", "0000100003E808FC01F40003E8000007D0", "14");
            Assert.True(d._bool);
            Assert.Equal("1A_230V_50HZ_100W_2KW.h", d._string);
            Assert.Equal("230V", (string)d.jos["Voltage"]);
            Assert.Equal("2KW.h", (string)d.jos["Electricity"]);

            // A report that stops after the flag still sets _bool from position 4 but leaves
            // _string null, and "00000" has flag 0, so it reads off.
            Assert.Null(ControlUtils.GetEpData("15", "00001", "14")._string);
            Assert.False(ControlUtils.GetEpData("15", "00000", "14")._bool);
        }

        [Fact]
        public void GetEpData_TwoWaySocketReadsPowerAndEnergy()
        {
            // Power 0x0010 = 16 and energy 0x00000A = 10 come back as decimal text joined as
            // "16_10", and the short "0900" report reads off.
            ResolveEpData d = ControlUtils.GetEpData("77", "0901001000000A", "14");
            Assert.True(d._bool);
            Assert.Equal("16", (string)d.jos["power"]);
            Assert.Equal("10", (string)d.jos["Electricity"]);
            Assert.Equal("16_10", d._string);
            Assert.False(ControlUtils.GetEpData("77", "0900", "14")._bool);
        }

        /// <summary>
        /// With no comma, the single number is taken as humidity and the temperature stays null.
        /// </summary>
        [Theory]
        [InlineData("25,60", "25℃", "60%")]
        [InlineData("60", null, "60%")]
        public void GetEpData_SplitsTemperatureAndHumidity(string data, string temperature, string humidity)
        {
            ResolveEpData d = ControlUtils.GetEpData("17", data, "14");
            Assert.Equal(temperature, d._wendu);
            Assert.Equal(humidity, d._shidu);
        }

        /// <summary>
        /// For type 80 the reading comes from the last byte, 0x64 = 100, with no unit appended,
        /// unlike the lux and weight types.
        /// </summary>
        [Theory]
        [InlineData("19", "300", "300LUX")]
        [InlineData("45", "60", "60 KG")]
        [InlineData("02", "1", "有人入侵！！")]
        [InlineData("80", "0164", "100")]
        [InlineData("81", "0000", "0")]
        public void GetEpData_GivesTheReadingText(string type, string data, string text)
        {
            Assert.Equal(text, ControlUtils.GetEpData(type, data, "14")._string);
        }

        [Fact]
        public void GetEpData_BloodPressureReportListsItsReadings()
        {
            // After the first three bytes come 0x78 = 120, 0x50 = 80, 0x48 = 72 and 0x3C = 60, one
            // reading per line, and jos["bp_low"] holds the DIA line alone.
            ResolveEpData d = ControlUtils.GetEpData("48", "0601007850483C", "14");
            Assert.Equal("SYS：120\nDIA：80\nPR：72\n平均值：60", d._string);
            Assert.Equal("DIA：80", (string)d.jos["bp_low"]);
        }

        /// <summary>
        /// A code with no name, such as 3, still reports locked but leaves the text null, while 144
        /// reads unlocked even though it has a text.
        /// </summary>
        [Theory]
        [InlineData("69", "1", false, "解锁")]
        [InlineData("70", "00", true, "上锁")]
        [InlineData("70", "30", true, "密码开锁")]
        [InlineData("70", "40", true, "纽扣开锁")]
        [InlineData("69", "70", true, "指纹开锁")]
        [InlineData("70", "100", true, "射频卡开锁")]
        [InlineData("70", "138", true, "钥匙开锁")]
        [InlineData("70", "144", false, "密码验证成功")]
        [InlineData("70", "3", true, null)]
        public void GetEpData_LockEventsAndTheirLockedState(string type, string data, bool locked, string text)
        {
            ResolveEpData d = ControlUtils.GetEpData(type, data, "14");
            Assert.Equal(locked, d._bool);
            Assert.Equal(text, d._string);
        }

        [Fact]
        public void GetEpData_DecodesTheColourModes()
        {
            // Mode 01 carries the bytes FF 00 80, giving (1, 0, 128/255). Mode 04 carries a single
            // level 0x80 = 128/255 with a fixed colour. Mode 08 carries its colour bytes in
            // positions 2 to 7, here 00 FF 00, which is green.
            ResolveEpData colour = ControlUtils.GetEpData("90", "01FF0080FF", "14");
            Assert.Equal("1", colour._string);
            Assert.Equal(new Color(1f, 0f, 128f / 255, 1f), colour._color);

            ResolveEpData fixedColour = ControlUtils.GetEpData("90", "0480", "14");
            Assert.Equal(128f / 255, fixedColour._value, 4);
            Assert.Equal(new Color(1, 0.785f, 0.4f, 1), fixedColour._color);

            Assert.Equal(new Color(0f, 1f, 0f, 1f), ControlUtils.GetEpData("90", "0800FF00FF01", "14")._color);
            Assert.Equal("9", ControlUtils.GetEpData("90", "080000000002", "14")._string);

            // colour temperature 00FF halves to 0.5, brightness 80
            ResolveEpData warm = ControlUtils.GetEpData("91", "0300FF80", "14");
            Assert.True(warm._bool);
            Assert.Equal(0.5f, warm._color.b, 4);
            Assert.Equal(128f / 255, warm._value, 4);
            // A brightness byte of 00 turns the same colour-temperature report off.
            Assert.False(ControlUtils.GetEpData("91", "0300FF00", "14")._bool);
        }

        /// <summary>
        /// Types 70 and 99 have no on/off command and get empty strings for both.
        /// </summary>
        [Theory]
        [InlineData("12", "100", "0")]
        [InlineData("15", "11", "10")]
        [InlineData("80", "0100", "0000")]
        [InlineData("91", "2255", "2000")]
        [InlineData("E2", "1111100000000", "1211100000000")]
        [InlineData("70", "", "")]
        [InlineData("99", "", "")]
        public void OnAndOffCommandsDependOnTheType(string type, string on, string off)
        {
            Assert.Equal(on, ControlUtils.GetButtonOnEpdata("gw", "dev", type, "14"));
            Assert.Equal(off, ControlUtils.GetButtonOffEpdata("gw", "dev", type, "14"));
        }

        /// <summary>
        /// Each channel is multiplied by 255 and truncated to three digits after a leading "1". So
        /// 0.5 gives 127.5 → 127, alpha 0.999 gives 254.745 → 254 and 0 gives 000. The bool
        /// overload yields "91" or "90".
        /// </summary>
        [Fact]
        public void SetChangeColor_WritesThreeDigitsPerChannelTruncated()
        {
            Assert.Equal("1255127000254", ControlUtils.SetChangeColor(new Color(1f, 0.5f, 0f, 0.999f)));
            Assert.Equal("91", ControlUtils.SetChangeColor(true));
            Assert.Equal("90", ControlUtils.SetChangeColor(false));
        }

        /// <summary>
        /// Assert.Same requires the very Singleton instance, so a freshly made view object would
        /// fail.
        /// </summary>
        [Fact]
        public void GetDeviceIView_MapsTypesToTheirPanel()
        {
            Assert.Same(Singleton<Control_UI2View>.Instance, ControlUtils.GetDeviceIView("13"));
            Assert.Same(Singleton<Control_UI3View>.Instance, ControlUtils.GetDeviceIView("90"));
            Assert.Same(Singleton<Control_UI4View>.Instance, ControlUtils.GetDeviceIView("91"));
            Assert.Same(Singleton<Control_UI5View>.Instance, ControlUtils.GetDeviceIView("69"));
            Assert.Same(Singleton<Control_UI6View>.Instance, ControlUtils.GetDeviceIView("65"));
            Assert.Same(Singleton<Control_UI1View>.Instance, ControlUtils.GetDeviceIView("15"));
        }
    }
}
