/*
 * Integration tests for VNDBScripter and VNDataStore against a live server. The ScriptedDatabase
 * fixture writes one database's DBInfo.ini, Schema and Data scripts into a temp folder. It creates
 * the database once for the whole class, then drops the database and deletes the folder after the
 * class's tests have run. Every test shares that database and folder, so a test that creates
 * another database under the folder drops it itself. The tests also pin the data store's results:
 * how ExecuteScalarList quotes and separates values, and that a refused statement surfaces as a
 * DbException.
 */
using System;
using System.Data.Common;
using System.IO;
using MqDBTools404;
using Xunit;

namespace VNDBUtils.Tests
{
    // A folder of scripts for one uniquely named database, created once with CreateDBsFromFolder on the server that VNDB_SQL_SERVER names
    public class ScriptedDatabase : IDisposable
    {
        public static readonly string sSQLServer = Environment.GetEnvironmentVariable("VNDB_SQL_SERVER") ?? "localhost";
        /// <summary>
        /// A fresh GUID per fixture keeps runs from colliding; the N format gives 32 hex digits
        /// with no hyphens, so the database name is a plain identifier.
        /// </summary>
        public readonly string sFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        public readonly string sDatabase = "VNDBTest_" + Guid.NewGuid().ToString("N");
        public readonly bool bCreated;
        public readonly VNDataStore oDataStore;

        public ScriptedDatabase()
        {
            // The doubled quote in 'Gre''en' is SQL escaping, so the stored name is Gre'en, which
            // the row and list checks below rely on.
            WriteScripts(sFolder, sDatabase, "INSERT [dbo].[Colour] ([ID], [Name]) VALUES (1, 'Red');\n"
                + "INSERT [dbo].[Colour] ([ID], [Name]) VALUES (2, 'Gre''en');\nINSERT [dbo].[Colour] ([ID], [Name]) VALUES (3, 'Blue');\n");
            // The result is kept for the first test to assert rather than checked here, so the
            // fixture is still built when creation fails.
            bCreated = new VNDBScripter().CreateDBsFromFolder(sFolder, sSQLServer);
            oDataStore = new VNDataStore(new CMqDataStore("Test", MqGeneralProviderType.SQLServer, "Provider=SQLOLEDB;Data Source=" + sSQLServer
                + ";Initial Catalog=" + sDatabase + ";User ID=app_user;Password=<password>"));
        }

        public static void WriteScripts(string sParentFolder, string sDatabase, string sData)
        {
            // The layout is parent/database/DBInfo.ini with a [DBInfo] Name, plus Schema and Data
            // folders of .sql files; CreateDBsFromFolder is handed the parent folder.
            var sDBFolder = Path.Combine(sParentFolder, sDatabase);
            Directory.CreateDirectory(Path.Combine(sDBFolder, "Schema"));
            Directory.CreateDirectory(Path.Combine(sDBFolder, "Data"));
            File.WriteAllText(Path.Combine(sDBFolder, "DBInfo.ini"), "[DBInfo]\nName=" + sDatabase + "\n");
            File.WriteAllText(Path.Combine(sDBFolder, "Schema", "Colour.sql"), "CREATE TABLE [dbo].[Colour] ([ID] int PRIMARY KEY, [Name] varchar(20));\n");
            File.WriteAllText(Path.Combine(sDBFolder, "Data", "Colour.sql"), sData);
        }

        public void Dispose()
        {
            // The drop goes through the fixture's own data store, the only connection it keeps;
            // the script folder is then deleted recursively.
            oDataStore.ExecuteScalar("DROP DATABASE [" + sDatabase + "]");
            Directory.Delete(sFolder, true);
        }
    }

    public class DatabaseTests : IClassFixture<ScriptedDatabase>
    {
        private readonly ScriptedDatabase m_oDB;

        public DatabaseTests(ScriptedDatabase oDB) { m_oDB = oDB; }

        [Fact]
        public void CreateDBsFromFolder_CreatesAndLoadsTheDatabase()
        {
            Assert.True(m_oDB.bCreated);
            Assert.Equal(3, m_oDB.oDataStore.ExecuteQuery("SELECT * FROM [Colour]").Tables[0].Rows.Count);
        }

        [Fact]
        public void CreateDBsFromFolder_GivesFalseForAnExistingDatabaseOrAFolderWithoutDBInfo()
        {
            // The fixture's folder is scripted a second time while its database already exists,
            // which must give false.
            Assert.False(new VNDBScripter().CreateDBsFromFolder(m_oDB.sFolder, ScriptedDatabase.sSQLServer));
            var sNoInfoFolder = Path.Combine(m_oDB.sFolder, "NoInfo");
            // NoInfo holds one database folder with no DBInfo.ini in it.
            Directory.CreateDirectory(Path.Combine(sNoInfoFolder, "NoDBInfo"));
            Assert.False(new VNDBScripter().CreateDBsFromFolder(sNoInfoFolder, ScriptedDatabase.sSQLServer));
        }

        [Fact]
        public void CreateDBsFromFolder_GivesFalseWhenAnEarlierStatementFailsAndTheLastSucceeds()
        {
            var sFailFolder = Path.Combine(m_oDB.sFolder, "EarlyFailure");
            // The _f suffix keeps the name unique per fixture and apart from the fixture's own
            // database.
            var sFailDatabase = m_oDB.sDatabase + "_f";
            // The first insert fails on a missing table and the second succeeds, so false here
            // means any failed statement counts, not only the last one.
            ScriptedDatabase.WriteScripts(sFailFolder, sFailDatabase, "INSERT [dbo].[NoSuchTable] ([ID]) VALUES (1);\n"
                + "INSERT [dbo].[Colour] ([ID], [Name]) VALUES (1, 'Red');\n");
            try
            {
                Assert.False(new VNDBScripter().CreateDBsFromFolder(sFailFolder, ScriptedDatabase.sSQLServer));
            }
            finally
            {
                // IF EXISTS is used because the database may or may not have been created before
                // the failure.
                m_oDB.oDataStore.ExecuteScalar("DROP DATABASE IF EXISTS [" + sFailDatabase + "]");
            }
        }

        [Fact]
        public void VNDataStore_RunsQueriesOnTheDatabase()
        {
            var oDataStore = m_oDB.oDataStore;
            // The boxed type of COUNT(*) depends on the server, so it is converted before being
            // compared with 3.
            Assert.Equal(3, Convert.ToInt32(oDataStore.ExecuteScalar("SELECT COUNT(*) FROM [Colour]")));
            var oTable = oDataStore.ExecuteQuery("SELECT [ID], [Name] FROM [Colour] ORDER BY [ID]").Tables[0];
            // The arrays are compared element by element, so ID must come back as an int, and the
            // name with its quote no longer doubled.
            Assert.Equal(new object[] { 2, "Gre'en" }, oTable.Rows[1].ItemArray);
            // The expected string has each name quoted, the inner quote doubled, and a comma after
            // every item including the last.
            Assert.Equal("'Red','Gre''en','Blue',", oDataStore.ExecuteScalarList("SELECT [Name] FROM [Colour] ORDER BY [ID]", ",", "'"));
            // ProviderType is an int, so the enum is cast before comparing.
            Assert.Equal((int)MqGeneralProviderType.SQLServer, oDataStore.ProviderType);
        }

        [Fact]
        public void VNDataStore_ExecuteQueryAndExecuteScalarList_ThrowTheServersErrorWhenItRefusesTheStatement()
        {
            // ThrowsAny accepts any subclass of DbException, so whichever provider's exception
            // type is raised passes.
            Assert.ThrowsAny<DbException>(() => m_oDB.oDataStore.ExecuteQuery("SELECT * FROM [NoSuchTable]"));
            Assert.ThrowsAny<DbException>(() => m_oDB.oDataStore.ExecuteScalarList("SELECT [Name] FROM [NoSuchTable]", ",", "'"));
        }
    }
}
