/*
 * Looks up the row ID whose catalog id column matches a given Guid in a named table of the main
 * document's database, and reports whether an ID was found.
 */
using System;
using System.Data;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Utility
{
    public sealed class TestCatalogIdExistInDatabase
    {
        public static readonly TestCatalogIdExistInDatabase Default = new TestCatalogIdExistInDatabase();

        public bool TestIfIdExistInDatabase(string dbTableName, string idColumnName, Guid catalogId, out long id)
        {
            // id stays -1 when no row matches; if the value cannot be parsed as a long, TryParse
            // leaves it 0.
            id = -1L;

            // Table and column names are spliced into the command text, while the Guid is passed
            // as a typed parameter.
            string command = $@"SELECT ID FROM {dbTableName} WHERE {idColumnName} == @catalogId;";

            using (PelvotorConnection connection = Application.MainDocument.Database.Value)
            {
                PelvotorCommand cmd = connection.CreateCommand();
                cmd.CommandText = command;
                PelvotorParameter param = cmd.CreateParameter();
                param.ParameterName = @"@catalogId";
                param.Value = catalogId;
                param.DbType = DbType.Guid;
                cmd.Parameters.Add(param);

                using (PelvoTorDataReader reader = cmd.ExecuteReader())
                {
                    bool res = false;
                    // Only the first returned row is read.
                    if (reader.Read())
                    {
                        res = long.TryParse(reader[0].ToString(), out id);
                    }

                    return res;
                }
            }
        }
    }
}
