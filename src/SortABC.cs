using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Net;
using System.Xml;
using System.Data;
using System.Net.NetworkInformation;
namespace SortABC
{
    public class SortABC 
    {
        /// <summary>
        /// The marker comes from the feed when it can be reached. A failed ping or any exception
        /// leaves the default "@", which is the marker the map appends.
        /// </summary>
        public SortABC()
        {
           if(CheckConnection())
           {
              try
              {
                 dau = GetData();
              }
              catch (Exception)
              {
                 dau="@";
              }
           }
           else
              dau="@";
        }

        private string dau = "";
        /// <summary>
        /// Every column is created as a string, and AddRow fills the columns by position.
        /// </summary>
        public DataTable InitTable(String[] cautrucTable)
        {
            DataTable tb = new DataTable();
            for (int i = 0; i < cautrucTable.Length; i++)
            {
                tb.Columns.Add(cautrucTable[i], Type.GetType("System.String"));
            }
            return tb;
        } 

        public void AddRow(DataTable dtHoten, String[] dulieuTable)
        {
            DataRow dr = dtHoten.NewRow();
            for (int i = 0; i < dulieuTable.Length; i++)
            {
                dr[i] = dulieuTable[i];
            }
            dtHoten.Rows.Add(dr);
        }

        /// <summary>
        /// A toned vowel becomes its base letter, then a tone letter (v, w, x, y or z), then "@".
        /// Modified vowels such as ă, â, ê, ô, ơ, ư and đ add a second letter with no "@".
        /// Characters that are not in the map come back unchanged, with their case intact.
        /// </summary>
        private string BoDauTiengViet(string c)
        {
            switch (c.ToLower())
            {
                case "à":
                    c = "av@";
                    break;
                case "ả":
                    c = "aw@";
                    break;
                case "ã":
                    c = "ax@";
                    break;
                case "á":
                    c = "ay@";
                    break;
                case "ạ":
                    c = "az@";
                    break;
                case "ă":
                    c = "ay";
                    break;
                case "ằ":
                    c = "ayv@";
                    break;
                case "ẳ":
                    c = "ayw@";
                    break;
                case "ẵ":
                    c = "ayx@";
                    break;
                case "ắ":
                    c = "ayy@";
                    break;
                case "ặ":
                    c = "ayz@";
                    break;
                case "â":
                    c = "az";
                    break;
                case "ầ":
                    c = "azv@";
                    break;
                case "ẩ":
                    c = "azw@";
                    break;
                case "ẫ":
                    c = "azx@";
                    break;
                case "ấ":
                    c = "azy@";
                    break;
                case "ậ":
                    c = "azz@";
                    break;
                case "đ":
                    c = "dz";
                    break;
                case "è":
                    c = "ev@";
                    break;
                case "ẻ":
                    c = "ew@";
                    break;
                case "ẽ":
                    c = "ex@";
                    break;
                case "é":
                    c = "ey@";
                    break;
                case "ẹ":
                    c = "ez@";
                    break;
                case "ê":
                    c = "ez";
                    break;
                case "ề":
                    c = "ezv@";
                    break;
                case "ể":
                    c = "ezw@";
                    break;
                case "ễ":
                    c = "ezx@";
                    break;
                case "ế":
                    c = "ezy@";
                    break;
                case "ệ":
                    c = "ezz@";
                    break;
                case "ì":
                    c = "iv@";
                    break;
                case "ỉ":
                    c = "iw@";
                    break;
                case "ĩ":
                    c = "ix@";
                    break;
                case "í":
                    c = "iy@";
                    break;
                case "ị":
                    c = "iz@";
                    break;
                case "ò":
                    c = "ov@";
                    break;
                case "ỏ":
                    c = "ow@";
                    break;
                case "õ":
                    c = "ox@";
                    break;
                case "ó":
                    c = "oy@";
                    break;
                case "ọ":
                    c = "oz@";
                    break;
                case "ô":
                    c = "oy";
                    break;
                case "ồ":
                    c = "oyv@";
                    break;
                case "ổ":
                    c = "oyw@";
                    break;
                case "ỗ":
                    c = "oyx@";
                    break;
                case "ố":
                    c = "oyy@";
                    break;
                case "ộ":
                    c = "oyz@";
                    break;
                case "ơ":
                    c = "oz";
                    break;
                case "ờ":
                    c = "ozv@";
                    break;
                case "ở":
                    c = "ozw@";
                    break;
                case "ỡ":
                    c = "ozx@";
                    break;
                case "ớ":
                    c = "ozy@";
                    break;
                case "ợ":
                    c = "ozz@";
                    break;
                case "ù":
                    c = "uv@";
                    break;
                case "ủ":
                    c = "uw@";
                    break;
                case "ũ":
                    c = "ux@";
                    break;
                case "ú":
                    c = "uy@";
                    break;
                case "ụ":
                    c = "uz@";
                    break;
                case "ư":
                    c = "uz";
                    break;
                case "ừ":
                    c = "uzv@";
                    break;
                case "ử":
                    c = "uzw@";
                    break;
                case "ữ":
                    c = "uzx@";
                    break;
                case "ứ":
                    c = "uzy@";
                    break;
                case "ự":
                    c = "uzz@";
                    break;
                case "ỳ":
                    c = "yv@";
                    break;
                case "ỷ":
                    c = "yw@";
                    break;
                case "ỹ":
                    c = "yx@";
                    break;
                case "ý":
                    c = "yy@";
                    break;
                case "ỵ":
                    c = "yz@";
                    break;
            }
            return c;
        }

        /// <summary>
        /// Splits the string per UTF-16 char, so only precomposed letters match the map. Combining
        /// marks pass through unmapped.
        /// </summary>
        private String[] chitTungKyTu(String ch)
        {
            String[] resultString = new string[ch.Length];
            for (int i = 0; i < ch.Length; i++)
            {
                resultString[i] = ch.Substring(i, 1);
            }
            return resultString;
        }

        public string MaHoaKyTu(string ten)
        {
           string kqMahoa = "";
           string[] vChitungkytu = chitTungKyTu(ten);
           foreach(string key in vChitungkytu)
           {
               if (key != null)
                   kqMahoa = kqMahoa + BoDauTiengViet(key);
           }
           // Lowercases at the end as well, because unmapped characters keep their original case.
           return kqMahoa.ToLower();
        }


        /// <summary>
        /// Splits off the last tone letter, which is the character just before the marker. For
        /// example, "hòa" encodes to "hov@a", which gives Ten "hoa" and Dau "v". With no marker, or
        /// a marker only at position 0, Dau is "0", which sorts before v to z.
        /// </summary>
        public Dictionary<string, string> MaHoaLan2(String ten)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            if (ten.LastIndexOf(dau) > 0)
            {
                // Removes exactly two characters, the tone letter and one marker character, so
                // this only works with a one-character marker. Only the last tone is removed;
                // earlier markers stay in Ten.
                result.Add("Ten", ten.Remove(ten.LastIndexOf(dau) - 1, 2));
                result.Add("Dau", ten.Substring((ten.LastIndexOf(dau) - 1), 1));
            }
            else
            {
                result.Add("Ten", ten);
                result.Add("Dau", "0");
            }
            return result;
        }

        /// <summary>
        /// Ranks column 3 first and appends columns 2 and 1 after it, so each code reads
        /// rank3+tone3+rank2+tone2+rank1+tone1 and a plain string sort treats column 3 as the most
        /// significant. Changing the order changes the sort priority.
        /// </summary>
        public Dictionary<string, string> RunSort(DataTable dt)
        {
            Dictionary<string, string> dicMaHoa = new Dictionary<string, string>();
            RunOrderBy(dicMaHoa, dt, 3);
            RunOrderBy(dicMaHoa, dt, 2);
            RunOrderBy(dicMaHoa, dt, 1);
            return dicMaHoa;
        }

        /// <summary>
        /// Rebuilds dt in place, ordered by ascending code, and returns the same instance. It
        /// empties dicMaHoa as a side effect.
        /// </summary>
        public DataTable Sort(Dictionary<string, string> dicMaHoa, DataTable dt)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            List<string> listSort = dicMaHoa.Values.ToList();
            listSort.Sort();
            foreach (string key in listSort)
            {
                string keyToRemove= "";
                foreach (var keyToCheck in dicMaHoa.Keys)
                {
                    if (key.Equals(dicMaHoa[keyToCheck]))
                    {
                        result[keyToCheck] = key;
                        keyToRemove = keyToCheck;
                        break;
                    }
                }
                // Removes the matched key so that rows with identical codes each map to their own
                // row rather than to the first one again.
                dicMaHoa.Remove(keyToRemove);
            }
            
            DataTable dtClone = dt.Copy();
            dt.Clear();
            foreach (string strKey in result.Keys)
            {
                // Looks rows up by a column named "Ma". Its values must equal the column 0 keys
                // used in RunSort, otherwise drTemp[0] throws.
                DataRow[] drTemp = dtClone.Select("Ma = '" + strKey.Replace("'", "''") + "'");
                String[] strTemp = new string[dtClone.Columns.Count];
                for(int i = 0; i< dtClone.Columns.Count ;i++)
                    strTemp[i] = drTemp[0][i].ToString();
                AddRow(dt, strTemp);
            }
            return dt;
            
        }

        

        /// <summary>
        /// Builds a dense rank for the untoned name and a separate rank for its tone, keyed by the
        /// value in column 0. Column 0 values must be unique and must not contain "|", because the
        /// key is read back after the last "|".
        /// </summary>
        private void RunOrderBy(Dictionary<string, string> dic, DataTable dt, int col)
        {
            String[] dataOrderByTen = new String[dt.Rows.Count];
            String[] dataOrderByDau = new String[dt.Rows.Count];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Names are matched on their untoned form first, and only then on their tone.
                Dictionary<string, string> dicResult = MaHoaLan2(MaHoaKyTu(dt.Rows[i][col].ToString()));
                dataOrderByTen[i] = dicResult["Ten"] + "|" + dt.Rows[i][0].ToString();
                dataOrderByDau[i] = dicResult["Dau"] + "|" + dt.Rows[i][0].ToString();
            }
            // OrderBy is stable, so rows with equal names keep their table order.
            IOrderedEnumerable<string> orderByTen = dataOrderByTen.OrderBy(x => x.Substring(0, x.LastIndexOf("|")));
            IOrderedEnumerable<string> orderByDau = dataOrderByDau.OrderBy(x => x.Substring(0, x.LastIndexOf("|")));

            int index = 0;
            String tenTruoc = "";
            String dauTruoc = "";
            foreach (String s in orderByTen)
            {
                String tempNumber = "";
                // The rank goes up only when the name differs from the previous one, so equal
                // names share a rank. For example, "an", "an", "binh" become 01, 01, 02.
                if (s.Substring(0, s.LastIndexOf("|")) != tenTruoc)
                    index++;
                if (index < 10)
                    tempNumber = "0" + index;
                else tempNumber = index + "";
                // Pads to the digit count of the row count so ranks compare correctly as strings.
                // With 150 rows, rank 7 becomes "007"; with 5 rows it stays "01".
                tempNumber = tempNumber.PadLeft(dt.Rows.Count.ToString().Length, '0');
                // Column 3 runs first and creates the entry; the later columns append to it.
                if (col == 3)
                    dic[s.Substring(s.LastIndexOf("|") + 1)] = tempNumber;
                else
                    dic[s.Substring(s.LastIndexOf("|") + 1)] += tempNumber;
                tenTruoc = s.Substring(0, s.LastIndexOf("|"));
            }
            index = 0;
            // The tone rank is not padded past two digits. The map only yields "0" or one of v, w,
            // x, y, z, which is at most six distinct values.
            foreach (String s in orderByDau)
            {
                String tempNumber = "";
                if (s.Substring(0, s.LastIndexOf("|")) != dauTruoc)
                    index++;
                if (index < 10)
                    tempNumber = "0" + index;
                else tempNumber = index + "";
                dic[s.Substring(s.LastIndexOf("|") + 1)] += tempNumber;
                dauTruoc = s.Substring(0, s.LastIndexOf("|"));
            }
        }

        /// <summary>
        /// Returns the first summary found once an entry with the expected title has been seen, or
        /// "@" if none is found.
        /// </summary>
        private string GetData()
        {
            bool isCheck = false;
            Handler gMail = new Handler(DEFINITION.USERNAME, DEFINITION.PASSWORD);
            XmlDocument xmlDoc = gMail.GetAtom();
            XmlNodeList xnl = xmlDoc.DocumentElement.ChildNodes;
            foreach (XmlNode xn in xnl)
            {
                if (xn.Name == DEFINITION.NAMENODE_ENTRY)
                {
                    foreach (XmlNode xn1 in xn.ChildNodes)
                    {
                        if ( xn1.Name == DEFINITION.NAMENODE_TITLE && xn1.InnerText == DEFINITION.TITLE )
                        {
                            isCheck = true;
                        }
                        if (isCheck && xn1.Name == DEFINITION.SUMMARY)
                        {
                            return xn1.InnerText;
                        }
                    }
                }
                
            }
            return "@";
        }

        private bool CheckConnection()
        {
            try
            {
                Ping pingSender = new Ping();
                int countFail = 0;
                // Uses a 10 ms timeout. Anything other than Success counts as offline.
                PingReply reply = pingSender.Send(DEFINITION.PINGURL,10);
                if (reply.Status != IPStatus.Success)
                        countFail++;
                if (countFail == 1)
                    return false;
                else
                    return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

       

    }
    public class Handler
    {
        #region Properties

        private string username;
        private string password;
        private string atomUrl;

        public string AtomUrl
        {
            get { return atomUrl; }
            set { atomUrl = value; }
        }

        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        public string Username
        {
            get { return username; }
            set { username = value; }
        }

        #endregion

        #region Methods
        public Handler(string _Username, string _Password, string _AtomUrl)
        {
            Username = _Username;
            Password = _Password;
            AtomUrl = _AtomUrl;
        }

        public Handler(string _Username, string _Password)
        {
            Username = _Username;
            Password = _Password;
            AtomUrl = DEFINITION.ATOMURL;
        }

        public XmlDocument GetAtom()
        {
            Byte[] read = new Byte[8192];
            int bytesRead = 0;
            XmlDocument xmlDoc = null;
            try
            {
                StringBuilder sb = new StringBuilder();
                WebRequest webRequest = WebRequest.Create(AtomUrl);
                webRequest.PreAuthenticate = true;
                NetworkCredential networkCredential = new NetworkCredential(Username, Password);
                webRequest.Credentials = networkCredential;
                WebResponse webResponse = webRequest.GetResponse();
                Stream stream = webResponse.GetResponseStream();
                while ((bytesRead = stream.Read(read, 0, read.Length)) > 0)
                {
                    // Decodes the response as ASCII, so any non-ASCII bytes in the feed do not
                    // survive.
                    sb.Append(Encoding.ASCII.GetString(read, 0, bytesRead));
                }
                xmlDoc = new XmlDocument();
                // Setting the resolver to null stops the parser from fetching external DTDs or
                // entities.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(sb.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return xmlDoc;
        }
        #endregion
    }
    public class DEFINITION
    {
        /// <summary>
        /// Environment variables override these defaults.
        /// </summary>
        public static String USERNAME = Environment.GetEnvironmentVariable("SORTABC_USERNAME") ?? "feed.owner@mail.example";
        public static String PASSWORD = Environment.GetEnvironmentVariable("SORTABC_PASSWORD") ?? "<password>";
        public static String TITLE = "SortABC";
        public static String NAMENODE_ENTRY = "entry";
        public static String NAMENODE_TITLE = "title";
        public static String SUMMARY = "summary";
        public static String ATOMURL = "https://mail.google.com/mail/feed/atom";
        public static String PINGURL = "www.google.com";


    }
}
