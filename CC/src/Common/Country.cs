/*
 * Reads the province list, and the cities of one province, from country.db in the given folder.
 * Each comes back as a code and name table sorted by code.
 */
using System;
using System.Data;
using System.IO;

namespace CC.Common
{
    /// <summary>
    /// Provinces and their cities, from country.db beside the program.
    /// </summary>
    public class Country
    {
        private string connstr = "";
        private string source = "sqlite";

        public Country(string connstr)
        {
            this.connstr = Path.Combine(connstr, "country.db");
        }

        public DataTable getProvide()
        {
            // The connection settings are shared with the other classes, so each query sets them
            // again before running instead of relying on whatever was set last.
            CLink.Source = "Data Source=" + connstr;
            CLink.SourceProviderName = source;
            return Pols.Data.ExecuteDataSet("select code,name from province order by code").Tables[0];
        }

        public DataTable getCity(string provinceCode)
        {
            CLink.Source = "Data Source=" + connstr;
            CLink.SourceProviderName = source;
            return Pols.Data.ExecuteDataSet("select code,name from city where provincecode=@code order by code",
                new string[,] { { "@code", provinceCode } }).Tables[0];
        }
    }
}
