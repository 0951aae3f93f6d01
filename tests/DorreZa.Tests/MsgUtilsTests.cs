/*
 * Checks that MsgUtils turns cloud result codes into display texts and request names into success
 * texts. Codes are matched as whole strings, and a code that matches nothing gets the fallback
 * text.
 */
using DorreZa.Utils;
using Xunit;

namespace DorreZa.Tests
{
    // The texts the app shows for the cloud's result codes and for the requests that succeeded.
    public class MsgUtilsTests
    {
        [Theory]
        [InlineData("301", "登陆密码错误")]
        [InlineData("303", "用户注册存在")]
        [InlineData("311", "输入旧密码错误")]
        [InlineData("601", "修改的场景名已存在")]
        [InlineData("13", "网关密码错误")]
        public void GetError_GivesTheTextOfEachServerRefusal(string code, string text)
        {
            Assert.Equal(text, MsgUtils.GetError(code));
        }

        [Theory]
        [InlineData("011")]
        [InlineData(" 11")]
        [InlineData(null)]
        public void GetError_FallsBackToOtherErrorForUnknownCodes(string code)
        {
            // A leading zero or space stops the code from matching, and null does not throw.
            Assert.Equal("其他错误", MsgUtils.GetError(code));
        }

        [Fact]
        public void GetSuccess_MatchesTheRequestNameExactly()
        {
            Assert.Equal("登录成功", MsgUtils.GetSuccess("login", null));
            // The request name is case-sensitive: "Login" matches nothing and gives an empty
            // string.
            Assert.Equal(string.Empty, MsgUtils.GetSuccess("Login", null));
        }

        [Theory]
        [InlineData("58", "找设备成功")]
        [InlineData("12", "控制设备成功")]
        [InlineData("99", "control")]
        public void GetSuccess_ControlTextDependsOnTheCommand(string cmd, string text)
        {
            // For "control" the command picks the text; an unknown command gives back the request
            // name itself.
            Assert.Equal(text, MsgUtils.GetSuccess("control", cmd));
        }
    }
}
