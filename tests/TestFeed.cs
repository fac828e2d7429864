using System;
using System.Net;
using NUnit.Framework;
using Stubs;

namespace SortABC
{
    [TestFixture]
    public class TestFeed
    {
        private String username;
        private String password;
        private String atomUrl;
        private String pingUrl;
        private MailFeed feed;

        [SetUp]
        public void SetUp()
        {
            username = DEFINITION.USERNAME;
            password = DEFINITION.PASSWORD;
            atomUrl = DEFINITION.ATOMURL;
            pingUrl = DEFINITION.PINGURL;
            feed = new MailFeed(DEFINITION.USERNAME, DEFINITION.PASSWORD);
            // TestDauFromFeed expects summary "#" to decode to Dau "v" and "@" to "0".
            feed.Add("Hello", "@");
            feed.Add(DEFINITION.TITLE, "#");
            // DEFINITION is static and shared with other tests, so the values are saved above and
            // restored in TearDown.
            DEFINITION.ATOMURL = feed.Url;
            DEFINITION.PINGURL = "127.0.0.1";
        }

        [TearDown]
        public void TearDown()
        {
            feed.Dispose();
            DEFINITION.USERNAME = username;
            DEFINITION.PASSWORD = password;
            DEFINITION.ATOMURL = atomUrl;
            DEFINITION.PINGURL = pingUrl;
        }

        [Test]
        public void TestDauFromFeed()
        {
            SortABC sr = new SortABC();
            Assert.AreEqual("thanh", sr.MaHoaLan2("thav#nh")["Ten"]);
            Assert.AreEqual("v", sr.MaHoaLan2("thav#nh")["Dau"]);
            Assert.AreEqual("0", sr.MaHoaLan2("thav@nh")["Dau"]);
        }

        [Test]
        public void TestWrongPassword()
        {
            // The feed still expects the password given in SetUp, so it answers 401.
            DEFINITION.PASSWORD = "wrong";
            Assert.Throws<WebException>(() => new Handler(DEFINITION.USERNAME, DEFINITION.PASSWORD, DEFINITION.ATOMURL).GetAtom());
            Assert.AreEqual("v", new SortABC().MaHoaLan2("thav@nh")["Dau"]);
        }
    }
}
