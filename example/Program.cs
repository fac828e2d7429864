using System;
using System.Data;

namespace Example
{
    public class Program
    {
        public static void Main(string[] args)
        {
            SortABC.SortABC sr = new SortABC.SortABC();
            DataTable dt = sr.InitTable(new String[] { "Ma", "Ho", "Dem", "Ten" });
            String line;
            // Reads until end of input; each line becomes one row, with its fields separated by
            // ';'.
            while ((line = Console.ReadLine()) != null)
            {
                sr.AddRow(dt, line.Split(';'));
            }
            dt = sr.Sort(sr.RunSort(dt), dt);
            foreach (DataRow dr in dt.Rows)
            {
                Console.WriteLine(String.Join(";", dr.ItemArray));
            }
        }
    }
}
