using Xunit;
using UnityEngine;

namespace Game.Tests
{
    public class LoginSceneTests
    {
        [Fact]
        public void StartWithoutServerShowsLoginFormAndRetryPopup()
        {
            Play.Start(withServer: false);
            string screen = Play.WaitFor(10, "Kết nối internet của bạn gặp sự cố");
            Assert.Contains("[scene Main_2]", screen);
            Assert.Contains("textLoginUsername", screen);
            Assert.Contains("textLoginPassword", screen);
            Assert.Contains("btn_login", screen);
            Assert.Contains("Kết nối internet của bạn gặp sự cố", screen);
            Assert.Empty(Host.Errors);
        }
    }
}
