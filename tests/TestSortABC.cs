using System;
using NUnit.Framework;
using System.Data;

namespace SortABC
{
    [TestFixture]
    public class TestSortABC
    {
        public SortABC sr;
        public DataTable dt;
        private String[] data1;
        private String[] data2;
        private String[] data3;
        private String[] data4;
        private String[] data5;

        [SetUp]
        public void SetUp()
        {
            sr = new SortABC();
            data1 = new String[]{ "05", "Đinh", "Quang", "Thành", "28/02/1988", "Yen Bai", "Nam", "01" };
            data2 = new String[] { "06", "Đinh", "Quang", "Thánh", "28/02/1988", "Yen Bai", "Nam", "01" };
            data3 = new String[] { "07", "Đinh", "Quang", "Thanh", "28/02/1988", "Yen Bai", "Nam", "01" };
            data4 = new String[] { "08", "Lê", "Thị", "An", "28/02/1988", "Yen Bai", "Nam", "01" };
            data5 = new String[] { "09", "Trần", "văn", "Anh", "28/02/1988", "Yen Bai", "Nam", "01" };
            dt = sr.InitTable(new String[] {"Ma","Ho","Dem","Ten","NgaySinh","Noisinh","GioiTinh","KieuHienThi"});
            sr.AddRow(dt, data1);
            sr.AddRow(dt, data2);
            sr.AddRow(dt, data3);
            sr.AddRow(dt, data4);
            sr.AddRow(dt, data5);
        }

        [Test]
        public void TestMaHoaLan2()
        {
            // The encoded "Thành" comes back as "thanh" in Ten, lowercase and without its accent.
            Assert.AreEqual("thanh",sr.MaHoaLan2(sr.MaHoaKyTu(dt.Rows[0]["Ten"].ToString()))["Ten"]);
        }

        [Test]
        public void TestSort()
        {
            // Expected order is An, Anh, Thanh, Thành, Thánh: the plain letter sorts before the
            // grave accent, which sorts before the acute accent.
            DataTable dt1 = dt.Clone();
            sr.AddRow(dt1, data4);
            sr.AddRow(dt1, data5);
            sr.AddRow(dt1, data3);
            sr.AddRow(dt1, data1);
            sr.AddRow(dt1, data2);
            DataTable dtResult = sr.Sort(sr.RunSort(dt), dt);
            for (int i = 0; i < dtResult.Rows.Count; i++)
            {
                for (int j = 0; j < 7; j++)
                {
                    String s = dtResult.Rows[i][j].ToString();
                }
            }
            for (int i = 0; i < 5; i++)
                for (int j = 0; j < 5; j++)
                    Assert.AreEqual(dt1.Rows[i][j].ToString(), sr.Sort(sr.RunSort(dt), dt).Rows[i][j].ToString());

        }

        [Test]
        public void TestSortTen()
        {
            // The names are listed in the expected sorted order, which is the Vietnamese alphabet
            // (Ă and Â after A, Đ after D).
            String[] ten = new String[] { "An", "Ăn", "Ân", "Dung", "Đức", "Em", "Êm", "On", "Ôn", "Ơn", "Thanh", "Thành", "Thảnh", "Thãnh", "Thánh", "Thạnh", "Ung", "Ưng" };
            DataTable dt2 = sr.InitTable(new String[] { "Ma", "Ho", "Dem", "Ten" });
            for (int i = 0; i < ten.Length; i++)
                sr.AddRow(dt2, new String[] { i + "", "Nguyễn", "Văn", ten[(i * 7) % ten.Length] });
            DataTable dtResult = sr.Sort(sr.RunSort(dt2), dt2);
            for (int i = 0; i < ten.Length; i++)
                Assert.AreEqual(ten[i], dtResult.Rows[i]["Ten"].ToString());
            DataTable dt3 = sr.InitTable(new String[] { "Ma", "Ho", "Dem", "Ten" });
            for (int i = 119; i >= 0; i--)
                sr.AddRow(dt3, new String[] { i + "", "Nguyễn", "Văn", "T" + (char)('a' + i / 26) + (char)('a' + i % 26) });
            dtResult = sr.Sort(sr.RunSort(dt3), dt3);
            for (int i = 0; i < dt3.Rows.Count; i++)
                Assert.AreEqual(i + "", dtResult.Rows[i]["Ma"].ToString());
        }

        [Test]
        public void TestSortDemHo()
        {
            DataTable dt2 = sr.InitTable(new String[] { "Ma", "Ho", "Dem", "Ten" });
            sr.AddRow(dt2, new String[] { "01", "Nguyễn", "Văn", "An" });
            sr.AddRow(dt2, new String[] { "02", "Đỗ", "Văn", "An" });
            sr.AddRow(dt2, new String[] { "03", "Trần", "Thị", "An" });
            sr.AddRow(dt2, new String[] { "k'9", "Vũ", "", "An" });
            sr.AddRow(dt2, new String[] { "05", "Dương", "Văn", "An" });
            sr.AddRow(dt2, new String[] { "06", "Lê", "Văn", "An" });
            // With equal Ten, the empty Dem sorts first, then Thị before Văn, then by Ho: Dương,
            // Đỗ, Lê, Nguyễn.
            String[] ma = new String[] { "k'9", "03", "05", "02", "06", "01" };
            DataTable dtResult = sr.Sort(sr.RunSort(dt2), dt2);
            for (int i = 0; i < ma.Length; i++)
                Assert.AreEqual(ma[i], dtResult.Rows[i]["Ma"].ToString());
        }
    }
}
