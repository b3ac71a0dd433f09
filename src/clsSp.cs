/*
 * Builds the T-SQL text of maintenance stored procedures and installs them through
 * clsGlobal.executeNonQuery. The procedures cover backup, index rebuild, statistics update,
 * shrink, integrity check, e-mail notification, and moving log rows into numbered history
 * databases. A caller picks one procedure family with init, which stores the procedure names and
 * their CREATE scripts in the instance fields; dropSp and createSp then read those fields, so init
 * has to run first. The log-history family installs four procedures at once, and
 * spMoveLogToHistory calls the other three when it runs. Failures in dropSp, createSp and
 * enableOleAutomation are written through clsGlobal.logErr instead of being thrown, and
 * enableOleAutomation turns on the server option that the notification procedure's sp_OA calls
 * need.
 */
using System;

namespace secSqlMng
{
    class clsSp
    {
        /// <summary>
        /// Kind chosen by the last init call; only the switch in init reads it.
        /// </summary>
        private clsGlobal.spType spType;
        /// <summary>
        /// Name of the main procedure; dropSp drops the procedure under this name, and createSp
        /// then runs spCreateSqlStr to create it again.
        /// </summary>
        private string spName = String.Empty;
        /// <summary>
        /// spName2 to spName4 and spCreateSqlStr2 to spCreateSqlStr4 are set only by the
        /// spLogHistory case; an empty value makes dropSp and createSp skip that slot.
        /// </summary>
        private string spName2 = String.Empty;
        private string spName3 = String.Empty;
        private string spName4 = String.Empty;
        /// <summary>
        /// Full CREATE PROCEDURE text for the main procedure; createSp executes it without checking
        /// its length, unlike the numbered scripts.
        /// </summary>
        private string spCreateSqlStr = String.Empty;
        private string spCreateSqlStr2 = String.Empty;
        private string spCreateSqlStr3 = String.Empty;
        private string spCreateSqlStr4 = String.Empty;

        /// <summary>
        /// Does nothing; the instance holds empty names and scripts until init runs.
        /// </summary>
        public clsSp()
        {
        }

        /// <summary>
        /// Selects the procedure family and builds its names and scripts in memory; nothing is sent
        /// to the server here. The default branch clears only spName and spCreateSqlStr, and no
        /// branch clears the numbered fields, so an instance that once held the spLogHistory set
        /// keeps those extra names and scripts across later init calls.
        /// </summary>
        public void init(clsGlobal.spType oType)
        {
            spType = oType;
            switch (spType)
            {
                case clsGlobal.spType.spBackup:
                    spName = "spBackup";
                    spCreateSqlStr = getSpBackupString();
                    break;
                case clsGlobal.spType.spRebuildIndexes:
                    spName = "spRebuildIndexes";
                    spCreateSqlStr = getSpRebuildIndexesString();
                    break;
                case clsGlobal.spType.spUpdateStat:
                    spName = "spUpdateStatistics";
                    spCreateSqlStr = getSpUpdateStatString();
                    break;
                case clsGlobal.spType.spShrinkDB:
                    spName = "spShrinkDB";
                    spCreateSqlStr = getSpShrinkDBString();
                    break;
                case clsGlobal.spType.spCheckIntegrity:
                    spName = "spCheckIntegrity";
                    spCreateSqlStr = getSpCheckIntegrityString();
                    break;
                case clsGlobal.spType.spSendEmail:
                    spName = "spSecSqlNotify";
                    spCreateSqlStr = getSpSendEmail();
                    break;
                // createSp creates these in the order spMoveLogToHistory, spGetLastDbHistoryNum,
                // spCreateNewHistoryDbIndexes, spCreateNewHistoryDb. SQL Server resolves the
                // procedures that spMoveLogToHistory calls when it runs, so they only need to
                // exist before its first execution.
                case clsGlobal.spType.spLogHistory:
                    spName = "spMoveLogToHistory";
                    spName2 = "spGetLastDbHistoryNum";
                    spName3 = "spCreateNewHistoryDbIndexes";
                    spName4 = "spCreateNewHistoryDb";
                    spCreateSqlStr = getSpLogHistory();
                    spCreateSqlStr2 = getSpLastDbHistoryNum();
                    spCreateSqlStr3 = getSpCreateNewHistoryDbIndexes();
                    spCreateSqlStr4 = getSpCreateNewHistoryDb();
                    break;
                // An unmatched kind leaves the main name and script empty.
                default:
                    spName = String.Empty;
                    spCreateSqlStr = String.Empty;
                    break;
            }

        }

        #region Sp When New History DB is Created

        /// <summary>
        /// Builds spCreateNewHistoryDb. It takes a database name, a table name and a directory,
        /// creates the database with one data file and one log file in that directory, and switches
        /// it to simple recovery before creating the LOG table. spMoveLogToHistory passes names
        /// already wrapped in brackets, such as '[MainHistoryLog4]' and '[MainHistoryLog4]..[LOG]',
        /// so both are pasted into the dynamic SQL as they are.
        /// </summary>
        private string getSpCreateNewHistoryDb()
        {
            string sReturn = "";
            sReturn += "CREATE PROCEDURE [dbo].[spCreateNewHistoryDb] " + Environment.NewLine;
            sReturn += "	            @newDBName nvarchar(255)," + Environment.NewLine;
            sReturn += "	            @newDBNameLog nvarchar(255)," + Environment.NewLine;
            sReturn += "	            @newDBDefaultDir nvarchar(255)" + Environment.NewLine;
            sReturn += "            AS" + Environment.NewLine;
            sReturn += "            BEGIN" + Environment.NewLine;
            // @sql is reused for two dynamic batches: the first creates and configures the
            // database, and the second builds the table inside it through the three-part table
            // name, so no USE is needed.
            sReturn += "	            declare @sql nvarchar(4000)" + Environment.NewLine;
            sReturn += "	            set @sql = 'CREATE DATABASE ' + @newDBName + ' ON  PRIMARY " + Environment.NewLine;
            // Inside the outer quoted @sql literal, the first two quotes of ''' put one quote into
            // @sql and the third ends the outer literal, so the parameter is concatenated; after
            // it, ''' reopens the literal and adds the closing quote. The C# '\\' places a single
            // backslash between the directory and the file name.
            sReturn += "	            ( NAME = N''' + @newDBName + ''', FILENAME = N''' + @newDBDefaultDir + '\\' + @newDBName + '.mdf ' + '''";
            // Sizes without a unit are megabytes: the data file starts at 5 MB and grows by a
            // fixed 1 MB, while the log file below grows by 10 percent; neither has a size cap.
            sReturn += ", SIZE = 5 , MAXSIZE = UNLIMITED, FILEGROWTH = 1 )" + Environment.NewLine;
            sReturn += "	            LOG ON " + Environment.NewLine;
            // The log file's logical name is the database name plus _log, and its physical file is
            // the directory, a backslash, the name and _log.ldf.
            sReturn += "	            ( NAME = N''' + @newDBName + '_log'";
            sReturn += "  + ''', FILENAME = N''' + @newDBDefaultDir + '\\' + @newDBName + '_log.ldf' + '''";
            sReturn += " , SIZE = 5 , MAXSIZE = UNLIMITED , FILEGROWTH = 10%)" + Environment.NewLine;
            sReturn += "            	" + Environment.NewLine;
            // The ALTER DATABASE is part of the same @sql string as CREATE DATABASE, so the
            // database is switched to simple recovery in the same sp_executesql call that creates
            // it.
            sReturn += "	            ALTER DATABASE ' + @newDBName + ' SET RECOVERY SIMPLE'" + Environment.NewLine;
            sReturn += "            	" + Environment.NewLine;
            sReturn += "	            EXEC  sp_executesql @sql" + Environment.NewLine;
            sReturn += "            	" + Environment.NewLine;
            sReturn += "	            set @sql = 'IF NOT EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'''";
            sReturn += " + @newDBNameLog + ''') AND type in (N''U''))" + Environment.NewLine;
            sReturn += "	            BEGIN" + Environment.NewLine;
            sReturn += "	            CREATE TABLE ' + @newDBNameLog + '(" + Environment.NewLine;
            // These columns match the 18-column list that spMoveLogToHistory copies from LOGt. ID
            // is an IDENTITY column, which is why that procedure turns IDENTITY_INSERT on before
            // inserting explicit ID values.
            sReturn += "		            [ID] [int] IDENTITY(1,1) NOT NULL," + Environment.NewLine;
            sReturn += "		            [Date] [datetime] NULL," + Environment.NewLine;
            sReturn += "		            [Trn_Type] [tinyint] NULL," + Environment.NewLine;
            sReturn += "		            [From_Name] [nvarchar](50) NULL," + Environment.NewLine;
            sReturn += "		            [Desc1] [tinyint] NULL," + Environment.NewLine;
            sReturn += "		            [Desc2] [nvarchar](10) NULL," + Environment.NewLine;
            sReturn += "		            [Desc3] [nvarchar](250) NULL," + Environment.NewLine;
            sReturn += "		            [Reader] [int] NULL," + Environment.NewLine;
            sReturn += "		            [Input] [int] NULL," + Environment.NewLine;
            sReturn += "		            [Controller] [int] NULL," + Environment.NewLine;
            sReturn += "		            [Cardholder] [int] NULL," + Environment.NewLine;
            sReturn += "		            [User] [int] NULL," + Environment.NewLine;
            sReturn += "		            [SOC] [int] NULL," + Environment.NewLine;
            sReturn += "		            [CH_Trans] [bit] NULL," + Environment.NewLine;
            sReturn += "		            [Acknowledged] [bit] NULL," + Environment.NewLine;
            sReturn += "		            [Confirmed] [bit] NULL," + Environment.NewLine;
            sReturn += "		            [Soc2] [int] NULL," + Environment.NewLine;
            sReturn += "		            [CameraID] [int] NULL," + Environment.NewLine;
            // The clustered primary key on ID stores the archived rows in ID order.
            sReturn += "	             CONSTRAINT [PK_LOG] PRIMARY KEY CLUSTERED " + Environment.NewLine;
            sReturn += "	            (" + Environment.NewLine;
            sReturn += "		            [ID] ASC" + Environment.NewLine;
            sReturn += "	            )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]" + Environment.NewLine;
            sReturn += "	            ) ON [PRIMARY]" + Environment.NewLine;
            sReturn += "	            END'" + Environment.NewLine;
            sReturn += "	            EXEC  sp_executesql @sql" + Environment.NewLine;
            sReturn += "" + Environment.NewLine;
            sReturn += "            END";
            return sReturn;
        }

        #endregion

        #region Sp When New History DB Indexes Are Created

        /// <summary>
        /// Builds spCreateNewHistoryDbIndexes, which adds ten nonclustered single-column indexes to
        /// a history LOG table. The indexes cover Cardholder, Date, Desc2, Desc3, From_Name,
        /// Reader, SOC, Soc2, Trn_Type and User. Each is created only when no index of that name
        /// exists, so repeating the call after every move adds only what is missing.
        /// </summary>
        private string getSpCreateNewHistoryDbIndexes()
        {
            string sReturn = "";
            sReturn += "CREATE PROCEDURE [dbo].[spCreateNewHistoryDbIndexes]" + Environment.NewLine;
            sReturn += "	            @historyDBnameLog nvarchar(255)," + Environment.NewLine;
            sReturn += "                @historyDBname nvarchar(255)" + Environment.NewLine;
            sReturn += "            AS" + Environment.NewLine;
            sReturn += "            BEGIN" + Environment.NewLine;
            // The ten statements are split into two batches of five; each batch has to fit the
            // 4000 characters of @sql, because a longer assignment is cut off.
            sReturn += "	            declare @sql nvarchar(4000)" + Environment.NewLine;
            sReturn += "            	" + Environment.NewLine;
            // Each dynamic batch starts with USE of the history database, so sys.indexes is read
            // in that database. The USE lasts only for its own dynamic batch, which is why the
            // second batch repeats it.
            sReturn += "	            set @sql = 'use ' + @historyDBname + ' IF NOT EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N''";
            // Joined with the previous piece, this still yields N''' + @historyDBnameLog + ''',
            // the same quoting as the later tests.
            sReturn += "'+ @historyDBnameLog + ''') AND name = N''inx_cardHolder'')" + Environment.NewLine;
            sReturn += "	            CREATE NONCLUSTERED INDEX [inx_cardHolder] ON ' + @historyDBnameLog + '" + Environment.NewLine;
            sReturn += "	            ([Cardholder] ASC" + Environment.NewLine;
            sReturn += "	            )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]" + Environment.NewLine;
            sReturn += "            	" + Environment.NewLine;
            sReturn += "	            IF NOT EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N''' + @historyDBnameLog + ''') AND name = N''inx_date'')" + Environment.NewLine;
            sReturn += "	            CREATE NONCLUSTERED INDEX [inx_date] ON ' + @historyDBnameLog + '" + Environment.NewLine;
            sReturn += "	            ([Date] ASC" + Environment.NewLine;
            sReturn += "	            )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]" + Environment.NewLine;
            sReturn += "            	" + Environment.NewLine;
            sReturn += "	            IF NOT EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N''' + @historyDBnameLog + ''') AND name = N''inx_desc2'')" + Environment.NewLine;
            sReturn += "	            CREATE NONCLUSTERED INDEX [inx_desc2] ON ' + @historyDBnameLog + '" + Environment.NewLine;
            sReturn += "	            ([Desc2] ASC" + Environment.NewLine;
            sReturn += "	            )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]" + Environment.NewLine;
            sReturn += "            	" + Environment.NewLine;
            sReturn += "	            IF NOT EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N''' + @historyDBnameLog + ''') AND name = N''inx_desc3'')" + Environment.NewLine;
            sReturn += "	            CREATE NONCLUSTERED INDEX [inx_desc3] ON ' + @historyDBnameLog + '" + Environment.NewLine;
            sReturn += "	            ([Desc3] ASC" + Environment.NewLine;
            sReturn += "	            )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]" + Environment.NewLine;
            sReturn += "            	" + Environment.NewLine;
            sReturn += "	            IF NOT EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N''' + @historyDBnameLog + ''') AND name = N''inx_fromName'')" + Environment.NewLine;
            sReturn += "	            CREATE NONCLUSTERED INDEX [inx_fromName] ON ' + @historyDBnameLog + '" + Environment.NewLine;
            sReturn += "	            ([From_Name] ASC" + Environment.NewLine;
            sReturn += "	            )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]" + Environment.NewLine;
            // This lone quote closes the first batch of five index statements just before it is
            // executed.
            sReturn += "	            '" + Environment.NewLine;
            sReturn += "	            exec sp_executesql @sql" + Environment.NewLine;
            sReturn += "            	" + Environment.NewLine;
            // Second batch, holding the other five indexes: Reader, SOC, Soc2, Trn_Type and User.
            sReturn += "	            set @sql = 'use ' + @historyDBname + ' IF NOT EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N''' + @historyDBnameLog + ''') AND name = N''inx_rdr'')" + Environment.NewLine;
            sReturn += "	            CREATE NONCLUSTERED INDEX [inx_rdr] ON ' + @historyDBnameLog + '" + Environment.NewLine;
            sReturn += "	            ([Reader] ASC" + Environment.NewLine;
            sReturn += "	            )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]" + Environment.NewLine;
            sReturn += "            	" + Environment.NewLine;
            sReturn += "	            IF NOT EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N''' + @historyDBnameLog + ''') AND name = N''inx_soc'')" + Environment.NewLine;
            sReturn += "	            CREATE NONCLUSTERED INDEX [inx_soc] ON ' + @historyDBnameLog + '" + Environment.NewLine;
            sReturn += "	            ([SOC] ASC" + Environment.NewLine;
            sReturn += "	            )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]" + Environment.NewLine;
            sReturn += "            	" + Environment.NewLine;
            sReturn += "	            IF NOT EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N''' + @historyDBnameLog + ''') AND name = N''inx_soc2'')" + Environment.NewLine;
            sReturn += "	            CREATE NONCLUSTERED INDEX [inx_soc2] ON ' + @historyDBnameLog + '" + Environment.NewLine;
            sReturn += "	            ([Soc2] ASC" + Environment.NewLine;
            sReturn += "	            )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]" + Environment.NewLine;
            sReturn += "            	" + Environment.NewLine;
            sReturn += "	            IF NOT EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N''' + @historyDBnameLog + ''') AND name = N''inx_trnType'')" + Environment.NewLine;
            sReturn += "	            CREATE NONCLUSTERED INDEX [inx_trnType] ON ' + @historyDBnameLog + '" + Environment.NewLine;
            sReturn += "	            ([Trn_Type] ASC" + Environment.NewLine;
            sReturn += "	            )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]" + Environment.NewLine;
            sReturn += "            	" + Environment.NewLine;
            sReturn += "	            IF NOT EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N''' + @historyDBnameLog + ''') AND name = N''inx_user'')" + Environment.NewLine;
            sReturn += "	            CREATE NONCLUSTERED INDEX [inx_user] ON ' + @historyDBnameLog + '" + Environment.NewLine;
            sReturn += "	            ([User] ASC" + Environment.NewLine;
            sReturn += "	            )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]" + Environment.NewLine;
            // Closes the second batch's literal before it runs.
            sReturn += "	            '" + Environment.NewLine;
            sReturn += "	            exec sp_executesql @sql" + Environment.NewLine;
            sReturn += "            END";
            return sReturn;
        }

        #endregion

        #region Sp To Get Last Log History Number

        /// <summary>
        /// Builds spGetLastDbHistoryNum. It returns the highest N among databases named
        /// &lt;dbName&gt;HistoryLog&lt;N&gt;, or 0 when there are none. Only names that start with
        /// that prefix and leave only digits after it are cast to int; other names are skipped.
        /// </summary>
        private string getSpLastDbHistoryNum()
        {
            string sReturn = "";
            sReturn += "CREATE PROCEDURE [dbo].[spGetLastDbHistoryNum]" + Environment.NewLine;
            sReturn += "	            @dbName NVARCHAR(255)" + Environment.NewLine;
            sReturn += "            AS" + Environment.NewLine;
            sReturn += "            BEGIN" + Environment.NewLine;
            sReturn += "	            Declare @tmpdbName NVARCHAR(255)" + Environment.NewLine;
            sReturn += "	            Declare @res VARCHAR(255)" + Environment.NewLine;
            sReturn += "	            Declare @lastDbNum int" + Environment.NewLine;
            sReturn += "                " + Environment.NewLine;
            // The LIKE filter only narrows the list; the exact prefix and digit test is done per
            // row below. Rows come back in text order of the name (for example 1, 12, 2), so the
            // loop keeps a running maximum instead of taking the last name fetched.
            sReturn += "                DECLARE TableCursor CURSOR FOR SELECT [name] FROM master.dbo.sysdatabases where name  LIKE '%HistoryLog%' order by name asc" + Environment.NewLine;
            sReturn += "                OPEN TableCursor " + Environment.NewLine;
            // Starts at 0, which is also the result when no database matches.
            sReturn += "	            set @lastDbNum = 0" + Environment.NewLine;
            sReturn += "                FETCH NEXT FROM TableCursor INTO @tmpdbName " + Environment.NewLine;
            sReturn += "                WHILE (@@fetch_status = 0) " + Environment.NewLine;
            sReturn += "                BEGIN" + Environment.NewLine;
            // The suffix test also passes for an empty suffix, so a database named exactly
            // <dbName>HistoryLog yields '', which CAST turns into 0 and which never raises the
            // maximum. Example: for dbName Main with databases MainHistoryLog3, MainHistoryLog12
            // and MainHistoryLogOld, the first two pass, Old is skipped, and the result is 12.
            sReturn += "		            if LEFT(@tmpdbName, LEN(@dbName + 'HistoryLog')) = @dbName + 'HistoryLog' AND SUBSTRING(@tmpdbName, LEN(@dbName + 'HistoryLog') + 1, 255) NOT LIKE '%[^0-9]%'" + Environment.NewLine;
            sReturn += "		            begin" + Environment.NewLine;
            // Because the prefix matched and the rest is digits, REPLACE removes just the prefix
            // and leaves the number text.
            sReturn += "			            set @res = REPLACE(@tmpdbName,@dbName + 'HistoryLog','');" + Environment.NewLine;
            sReturn += "			            if CAST(@res as int) > @lastDbNum" + Environment.NewLine;
            sReturn += "			            begin" + Environment.NewLine;
            sReturn += "				            set @lastDbNum = CAST(@res as int)" + Environment.NewLine;
            sReturn += "			            end" + Environment.NewLine;
            sReturn += "		            end" + Environment.NewLine;
            sReturn += "                    FETCH NEXT FROM TableCursor INTO @tmpdbName " + Environment.NewLine;
            sReturn += "                END " + Environment.NewLine;
            sReturn += "" + Environment.NewLine;
            // Closing and deallocating releases the cursor name, so a later call can declare
            // TableCursor again.
            sReturn += "                CLOSE TableCursor " + Environment.NewLine;
            sReturn += "                DEALLOCATE TableCursor " + Environment.NewLine;
            sReturn += "                " + Environment.NewLine;
            // One row with one int column: spMoveLogToHistory captures it with INSERT INTO #tmp
            // EXEC, so the result has to stay a single integer.
            sReturn += "                select lastHistoryDbNum = @lastDbNum" + Environment.NewLine;
            sReturn += "            END";
            return sReturn;
        }

        #endregion

        #region Sp To Move Data To Log History Table
        private string getSpLogHistory()
        {
            string sReturn = "";
            sReturn += "CREATE PROCEDURE [dbo].[spMoveLogToHistory]" + Environment.NewLine;
            sReturn += "				            @dbName nvarchar(255)," + Environment.NewLine;
            sReturn += "	                        @maxRowsInHistLog int," + Environment.NewLine;
            sReturn += "                            @maxDaysToKeep int," + Environment.NewLine;
            sReturn += "                            @maxRowsToCopy int," + Environment.NewLine;
            sReturn += "                            @newDBDefaultDir  nvarchar(255)" + Environment.NewLine;
            sReturn += "            AS" + Environment.NewLine;
            sReturn += "            BEGIN" + Environment.NewLine;
            // LOGt and sysobjects are unqualified, so the procedure works on the database it is
            // created in, and nothing happens when that database has no LOGt table.
            sReturn += "                if EXISTS (SELECT name FROM sysobjects WHERE xtype='u' AND name='LOGt')" + Environment.NewLine;
            sReturn += "                begin" + Environment.NewLine;
            // Both tests must pass; DATEDIFF counts day boundaries from the oldest Date. An empty
            // LOGt gives a NULL Min(date), the comparison is unknown, and nothing happens.
            // Example: with @maxDaysToKeep 30 and @maxRowsInHistLog 1000000, a LOGt of 1200000
            // rows whose oldest row is 45 days old goes on, while one of 900000 rows stops. The
            // same @maxRowsInHistLog also serves below as the size limit of a history table.
            sReturn += "	                if  ((select DATEDIFF(\"dd\",Min(date), GETDATE()) from [LOGt]) > @maxDaysToKeep) and" + "  ";
            sReturn += "((select COUNT(*) from [LOGt])> @maxRowsInHistLog)" + Environment.NewLine;
            sReturn += "	                begin" + Environment.NewLine;
            // A #tmp left in this session would make the CREATE TABLE fail, so it is dropped
            // first.
            sReturn += "		                IF object_id('tempdb..#tmp') IS NOT NULL" + Environment.NewLine;
            sReturn += "		                begin" + Environment.NewLine;
            sReturn += "			                drop table #tmp" + Environment.NewLine;
            sReturn += "		                end" + Environment.NewLine;
            sReturn += "" + Environment.NewLine;
            // The single int column receives two different one-value results in turn: first the
            // last history number, then a row count.
            sReturn += "		                CREATE TABLE #tmp([id] int)" + Environment.NewLine;
            sReturn += "		                INSERT INTO #tmp" + Environment.NewLine;
            sReturn += "		                exec spGetLastDbHistoryNum @dbName" + Environment.NewLine;
            sReturn += "                		" + Environment.NewLine;
            sReturn += "		                declare @lastHistNum nvarchar(255)" + Environment.NewLine;
            // The number is kept as text so it can be concatenated into the database and table
            // names.
            sReturn += "		                set @lastHistNum = (select [id] from #tmp) " + Environment.NewLine;
            sReturn += "		                --print @lastHistNum" + Environment.NewLine;
            sReturn += "                		" + Environment.NewLine;
            sReturn += "		                declare @historyDBname nvarchar(255)" + Environment.NewLine;
            sReturn += "		                declare @historyDBnameLog nvarchar(255)" + Environment.NewLine;
            // Example: dbName Main and number 3 give '[MainHistoryLog3]' and
            // '[MainHistoryLog3]..[LOG]'. With no history database yet, the number is 0, so
            // '[MainHistoryLog0]..[LOG]' is not found, the count below becomes -1, and the first
            // database created is MainHistoryLog1.
            sReturn += "		                set @historyDBname = '[' + @dbName + 'HistoryLog' + @lastHistNum + ']'" + Environment.NewLine;
            sReturn += "		                set @historyDBnameLog = @historyDBname + '..[LOG]'" + Environment.NewLine;
            sReturn += "                		" + Environment.NewLine;
            sReturn += "		                --check if current history is full" + Environment.NewLine;
            sReturn += "		                DECLARE @sql nvarchar(4000)" + Environment.NewLine;
            // OBJECT_ID returns NULL when either the database or the table is missing, which sends
            // control to the -1 branch.
            sReturn += "		                IF object_id(@historyDBnameLog) IS NOT NULL" + Environment.NewLine;
            sReturn += "		                begin" + Environment.NewLine;
            // The table name is known only at run time, so the count runs as dynamic SQL and its
            // result is caught in #tmp.
            sReturn += "			                set @sql = 'select count(*) from ' + @historyDBnameLog" + Environment.NewLine;
            // Clears the earlier history number so that #tmp holds only the count when it is read.
            sReturn += "			                delete from  #tmp" + Environment.NewLine;
            sReturn += "                			" + Environment.NewLine;
            sReturn += "			                INSERT INTO #tmp" + Environment.NewLine;
            sReturn += "			                exec sp_executesql @sql" + Environment.NewLine;
            sReturn += "                			" + Environment.NewLine;
            // T-SQL variables are scoped to the whole procedure rather than to the BEGIN block, so
            // the ELSE branch and the test below can use this one.
            sReturn += "			                DECLARE	@resCurrentHistRowCount int" + Environment.NewLine;
            sReturn += "			                set @resCurrentHistRowCount = (select [id] from #tmp) " + Environment.NewLine;
            sReturn += "		                end" + Environment.NewLine;
            sReturn += "		                else" + Environment.NewLine;
            sReturn += "		                begin" + Environment.NewLine;
            sReturn += "			                set @resCurrentHistRowCount=-1" + Environment.NewLine;
            sReturn += "		                end" + Environment.NewLine;
            sReturn += "		                drop table #tmp" + Environment.NewLine;
            sReturn += "                		" + Environment.NewLine;
            // Rolls over when the current table is full or missing. Example: with
            // @maxRowsInHistLog 1000000 and MainHistoryLog3 holding 1000000 rows, the number
            // becomes 4 and spCreateNewHistoryDb builds '[MainHistoryLog4]' with its LOG table.
            // The count is taken before copying, so one run can take the current table past the
            // limit, and the next run then rolls over.
            sReturn += "		                if ((@resCurrentHistRowCount >= @maxRowsInHistLog) OR (@resCurrentHistRowCount=-1)) " + Environment.NewLine;
            sReturn += "		                begin" + Environment.NewLine;
            // Casting through int and back to text adds one, turning '3' into '4'.
            sReturn += "			                set @lastHistNum = cast(cast(@lastHistNum as int) + 1 as varchar(255))" + Environment.NewLine;
            sReturn += "			                set @historyDBname = '[' + @dbName + 'HistoryLog' + @lastHistNum + ']'" + Environment.NewLine;
            sReturn += "			                set @historyDBnameLog = @historyDBname + '..[LOG]'" + Environment.NewLine;
            sReturn += "                			" + Environment.NewLine;
            // The database and table names are passed with their brackets, and @newDBDefaultDir
            // decides where the new files go.
            sReturn += "			                exec spCreateNewHistoryDb @historyDBname,@historyDBnameLog,@newDBDefaultDir" + Environment.NewLine;
            sReturn += "		                end" + Environment.NewLine;
            sReturn += "		                --print @resCurrentHistRowCount" + Environment.NewLine;
            sReturn += "                		" + Environment.NewLine;
            // IDENTITY_INSERT is switched on in the same batch as the insert, so the archive keeps
            // each row's original ID value. XACT_ABORT makes an error roll the transaction back.
            sReturn += "		                set @sql='SET XACT_ABORT ON SET IDENTITY_INSERT ' +  @historyDBnameLog + ' ON" + Environment.NewLine;
            sReturn += "                \t\t" + Environment.NewLine;
            sReturn += "		                begin transaction" + Environment.NewLine;
            sReturn += "		                --insert" + Environment.NewLine;
            sReturn += "		                insert into ' + @historyDBnameLog + '" + Environment.NewLine;
            // IDENTITY_INSERT requires an explicit column list that includes ID; it has to name
            // the same 18 columns as the LOG table built by spCreateNewHistoryDb.
            sReturn += "		                ([ID],[Date] ,[Trn_Type],[From_Name],[Desc1],[Desc2],[Desc3],[Reader],[Input]," + Environment.NewLine;
            sReturn += "		                [Controller],[Cardholder],[User],[SOC],[CH_Trans],[Acknowledged],[Confirmed],[Soc2],[CameraID])" + Environment.NewLine;
            sReturn += "                		 " + Environment.NewLine;
            // The insert and the delete select the same rows: the same date cutoff, the same order
            // by Date then ID, and the same count. Because both run in one transaction that an
            // error rolls back, rows are either moved together or not at all.
            sReturn += "		                select top ' + cast(@maxRowsToCopy as varchar(10)) + '" + Environment.NewLine;
            sReturn += "		                [ID],[Date] ,[Trn_Type],[From_Name],[Desc1],[Desc2],[Desc3],[Reader],[Input]," + Environment.NewLine;
            sReturn += "		                [Controller],[Cardholder],[User],[SOC],[CH_Trans],[Acknowledged],[Confirmed],[Soc2],[CameraID]" + Environment.NewLine;
            sReturn += "		                from [LOGt] " + Environment.NewLine;
            // Rows qualify when Date is before now minus @maxDaysToKeep days, time of day
            // included; both numbers are cast to text because they are pasted into the dynamic
            // string. Example: with @maxDaysToKeep 30 and @maxRowsToCopy 50000, the batch reads
            // top 50000 and DATEADD("dd",30*-1,GETDATE()).
            sReturn += "		                WHERE [Date] < DATEADD(\"dd\",' + cast(@maxDaysToKeep as varchar(10)) + '*-1,GETDATE()) order by [date],[ID] asc;" + Environment.NewLine;
            sReturn += "                		" + Environment.NewLine;
            sReturn += "		                --delete" + Environment.NewLine;
            sReturn += "		                with rowToDelete as" + Environment.NewLine;
            // ID breaks ties between equal dates, so the numbering follows one fixed order that
            // matches the TOP ordering above. Deleting through the CTE removes the underlying LOGt
            // rows. The split C# pieces rejoin into DATEADD("dd",' + ... + '*-1,GETDATE())).
            sReturn += "		                (SELECT *, ROW_NUMBER() OVER(ORDER BY [date] asc,[ID] asc) AS RowNum FROM [LOGt] WHERE [Date] < DATEADD(\"dd\"" + ",";
            sReturn += "' + cast(@maxDaysToKeep as varchar(10)) + '*-1,GETDATE()))" + Environment.NewLine;
            sReturn += "		                delete from rowToDelete where RowNum <=' + cast(@maxRowsToCopy as varchar(10)) + '" + Environment.NewLine;
            sReturn += "                		" + Environment.NewLine;
            // The closing quote ends the @sql literal here, so the insert, the delete and the
            // commit all run in one sp_executesql call.
            sReturn += "		                commit transaction'" + Environment.NewLine;
            sReturn += "                		" + Environment.NewLine;
            sReturn += "		                --print @sql" + Environment.NewLine;
            sReturn += "		                exec sp_executesql @sql" + Environment.NewLine;
            sReturn += "                		" + Environment.NewLine;
            // Runs after every move, whether or not a new database was opened. The per-index
            // existence tests make it add only the indexes missing from the current history table.
            // Arguments go table name first, then database name, matching the procedure's
            // parameter order.
            sReturn += "		                exec spCreateNewHistoryDbIndexes @historyDBnameLog, @historyDBname" + Environment.NewLine;
            sReturn += "                		" + Environment.NewLine;
            // A separate dynamic batch switches IDENTITY_INSERT off again for the same table.
            sReturn += "		                set @sql='SET IDENTITY_INSERT ' + @historyDBnameLog + ' OFF'" + Environment.NewLine;
            sReturn += "		                exec sp_executesql @sql" + Environment.NewLine;
            sReturn += "	                end" + Environment.NewLine;
            sReturn += "                end" + Environment.NewLine;
            sReturn += "            END";
            return sReturn;
        }
        #endregion

        #region Sp To Send Email Notification

        private string getSpSendEmail()
        {
            string sReturn = "";
            sReturn += "CREATE PROCEDURE [dbo].[spSecSqlNotify] " + Environment.NewLine;
            sReturn += "           @From nvarchar(100) ," + Environment.NewLine;
            sReturn += "           @To nvarchar(100) ," + Environment.NewLine;
            sReturn += "           @SmtpServer nvarchar(100) ," + Environment.NewLine;
            sReturn += "           @SmtpUserName nvarchar(100) ," + Environment.NewLine;
            sReturn += "           @SmtpPassword nvarchar(100) ," + Environment.NewLine;
            sReturn += "           @Subject nvarchar(100)," + Environment.NewLine;
            sReturn += "           @Body nvarchar(4000)" + Environment.NewLine;
            sReturn += "" + Environment.NewLine;
            sReturn += "           AS" + Environment.NewLine;
            sReturn += "           BEGIN " + Environment.NewLine;
            // @iMsg holds the COM object handle used by every later sp_OA call; @hr receives the
            // return code of each call, 0 meaning success.
            sReturn += "           Declare @iMsg int" + Environment.NewLine;
            sReturn += "           Declare @hr int" + Environment.NewLine;
            sReturn += "           Declare @source nvarchar(255)" + Environment.NewLine;
            sReturn += "           Declare @description nvarchar(500)" + Environment.NewLine;
            sReturn += "           Declare @output nvarchar(1000)" + Environment.NewLine;
            sReturn += "" + Environment.NewLine;
            sReturn += "        --************* Create the CDO.Message Object ************************" + Environment.NewLine;
            sReturn += "           EXEC @hr = sp_OACreate 'CDO.Message', @iMsg OUT" + Environment.NewLine;
            sReturn += "" + Environment.NewLine;
            sReturn += "        --***************Configuring the Message Object ******************" + Environment.NewLine;
            sReturn += "        -- This is to configure a remote SMTP server." + Environment.NewLine;
            // The SQL comment after the value has no line break of its own; the empty string with
            // a NewLine appended next ends it, and without that break the following statement
            // would become part of the comment.
            sReturn += "           EXEC @hr = sp_OASetProperty @iMsg, 'Configuration.fields(\"http://schemas.microsoft.com/cdo/configuration/sendusing\")" + "." + "Value','2' --1=cdoSendUsingPick" + "up 2=usingP" + "ort";
            sReturn += "" + Environment.NewLine;
            sReturn += "        -- EXEC @hr = sp_OASetProperty @iMsg, 'Configuration.fields(\"http://schemas.microsoft.com/cdo/configuration/sendusing" + "" + "\").Value','1' " + Environment.NewLine;
            sReturn += "        -- EXEC @hr = sp_OASetProperty @iMsg, 'Configuration.fields(\"http://schemas.microsoft.com/cdo/configuration/smtpserverpickupdirectory\")" + "." + "Value','C:\\inetpub\\wwwroot\\mailRoot\\pickup'" + Environment.NewLine;
            sReturn += "" + Environment.NewLine;
            sReturn += "        -- Insert IP of your SMTP Server." + Environment.NewLine;
            sReturn += "           EXEC @hr = sp_OASetProperty @iMsg, 'Configuration.fields(\"http://schemas.microsoft.com/cdo/configuration/smtpserver\")" + "." + "Value', @SmtpServer " + Environment.NewLine;
            // Authentication is configured only for a non-empty user name. A NULL @SmtpUserName
            // makes the test unknown, so it takes the ELSE branch just like an empty one.
            sReturn += "           IF (@SmtpUserName<>'')" + Environment.NewLine;
            sReturn += "           BEGIN" + Environment.NewLine;
            sReturn += "		        EXEC @hr = sp_OASetProperty @iMsg, 'Configuration.fields(\"http://schemas.microsoft.com/cdo/configuration/smtpau" + "thenticate\").Value','1' --1=Authenticate 0=No Authenticate (no userName needed). use this only if sendUsing=2 (usingPort) " + Environment.NewLine;
            sReturn += "		        EXEC @hr = sp_OASetProperty @iMsg, 'Configuration.fields(\"http://schemas.microsoft.com/cdo/configuration/sendus" + "ername\").Value',@SmtpUserName" + Environment.NewLine;
            sReturn += "		        EXEC @hr = sp_OASetProperty @iMsg, 'Configuration.fields(\"http://schemas.microsoft.com/cdo/configuration/sendpa" + "ssword\").Value',@SmtpPassword" + Environment.NewLine;
            sReturn += "           END" + Environment.NewLine;
            sReturn += "           ELSE" + Environment.NewLine;
            sReturn += "           BEGIN" + Environment.NewLine;
            sReturn += "   		        EXEC @hr = sp_OASetProperty @iMsg, 'Configuration.fields(\"http://schemas.microsoft.com/cdo/configuration/smtpau" + "thenticate\").Value','0' --1=Authenticate 0=No Authenticate (no userName needed). use this only if sendUsing=2 (usingPort) " + Environment.NewLine;
            sReturn += "           END" + Environment.NewLine;
            sReturn += "           " + Environment.NewLine;
            sReturn += "        -- Save the configurations to the message object." + Environment.NewLine;
            // The configuration fields set above take effect only through this Update call, so it
            // has to come after the last field and before Send.
            sReturn += "           EXEC @hr = sp_OAMethod @iMsg, 'Configuration.Fields.Update', null" + Environment.NewLine;
            sReturn += "" + Environment.NewLine;
            sReturn += "        -- Set the e-mail parameters." + Environment.NewLine;
            sReturn += "           EXEC @hr = sp_OASetProperty @iMsg, 'To', @To" + Environment.NewLine;
            sReturn += "           EXEC @hr = sp_OASetProperty @iMsg, 'From', @From" + Environment.NewLine;
            sReturn += "           EXEC @hr = sp_OASetProperty @iMsg, 'Subject', @Subject" + Environment.NewLine;
            // CONVERT style 106 gives day, abbreviated month and year, padded to 12 characters by
            // char(12), and style 108 gives hh:mi:ss in 8. The body therefore gains 22 leading
            // characters, and anything past the 4000 of @Body is cut off.
            sReturn += "           SET @Body = convert(char(12),getdate(),106)+ ' ' + convert(char(8),getdate(),108) + ' ' + @Body" + Environment.NewLine;
            sReturn += "        -- If you are using HTML e-mail, use 'HTMLBody' instead of 'TextBody'." + Environment.NewLine;
            sReturn += "           EXEC @hr = sp_OASetProperty @iMsg, 'TextBody', @Body" + Environment.NewLine;
            sReturn += "           EXEC @hr = sp_OAMethod @iMsg, 'Send', NULL" + Environment.NewLine;
            sReturn += "" + Environment.NewLine;
            sReturn += "        -- error." + Environment.NewLine;
            // @hr is overwritten by every EXEC above, so this test sees only the result of the
            // Send call; select @hr returns that code as a result set before the error details are
            // printed.
            sReturn += "           IF @hr <>0 " + Environment.NewLine;
            sReturn += "             BEGIN" + Environment.NewLine;
            sReturn += "             select @hr" + Environment.NewLine;
            // A NULL object asks for the last OLE Automation error; its source and description are
            // printed when the lookup succeeds, and the procedure returns at once when the lookup
            // itself fails.
            sReturn += "               EXEC @hr = sp_OAGetErrorInfo NULL, @source OUT, @description OUT" + Environment.NewLine;
            sReturn += "               IF @hr = 0" + Environment.NewLine;
            sReturn += "                 BEGIN" + Environment.NewLine;
            sReturn += "                   SELECT @output = '  Source: ' + @source" + Environment.NewLine;
            sReturn += "                   PRINT  @output" + Environment.NewLine;
            sReturn += "                   SELECT @output = '  Description: ' + @description" + Environment.NewLine;
            sReturn += "                   PRINT  @output" + Environment.NewLine;
            sReturn += "                 END" + Environment.NewLine;
            sReturn += "               ELSE" + Environment.NewLine;
            sReturn += "                 BEGIN" + Environment.NewLine;
            sReturn += "                   PRINT '  sp_OAGetErrorInfo failed.'" + Environment.NewLine;
            sReturn += "                   RETURN" + Environment.NewLine;
            sReturn += "                 END" + Environment.NewLine;
            sReturn += "             END" + Environment.NewLine;
            sReturn += "" + Environment.NewLine;
            sReturn += "        -- Clean up the objects created." + Environment.NewLine;
            // Releases the COM object created at the start.
            sReturn += "           EXEC @hr = sp_OADestroy @iMsg" + Environment.NewLine;
            sReturn += "           " + Environment.NewLine;
            sReturn += "           PRINT 'Mail Sent!'" + Environment.NewLine;
            sReturn += "           END";

            return sReturn;
        }

        #endregion

        #region Sp To Check DB Integrity

        /// <summary>
        /// Builds the integrity-check procedure: DBCC CHECKDB without a database name checks the
        /// current database, the one the procedure is created in, and NO_INFOMSGS suppresses
        /// informational messages.
        /// </summary>
        private string getSpCheckIntegrityString()
        {
            string sReturn = "";
            sReturn += "CREATE PROCEDURE [dbo].[SpCheckIntegrity]\t" + Environment.NewLine;
            sReturn += "            AS" + Environment.NewLine;
            sReturn += "            BEGIN" + Environment.NewLine;
            sReturn += "\t            DBCC CHECKDB WITH NO_INFOMSGS" + Environment.NewLine;
            sReturn += "            END";
            return sReturn;

        }

        #endregion

        #region Sp To Shrink DB

        /// <summary>
        /// DBCC SHRINKDATABASE with 0 works on the current database; with TRUNCATEONLY, free space
        /// at the end of the files is released without moving pages, and the 10 percent target is
        /// ignored.
        /// </summary>
        private string getSpShrinkDBString()
        {
            string sReturn = "";
            sReturn += "CREATE PROCEDURE [dbo].[spShrinkDB]\t" + Environment.NewLine;
            sReturn += "            AS" + Environment.NewLine;
            sReturn += "            BEGIN" + Environment.NewLine;
            sReturn += "\t            DBCC SHRINKDATABASE(0, 10, TRUNCATEONLY)" + Environment.NewLine;
            sReturn += "            END";
            return sReturn;

        }

        #endregion

        #region Sp To Update Statistics

        /// <summary>
        /// sp_updatestats updates statistics for the user tables of the current database; the
        /// procedure takes no parameters.
        /// </summary>
        private string getSpUpdateStatString()
        {
            string sReturn = "";
            sReturn += "CREATE PROCEDURE [dbo].[spUpdateStatistics]\t" + Environment.NewLine;
            sReturn += "            AS" + Environment.NewLine;
            sReturn += "            BEGIN" + Environment.NewLine;
            sReturn += "\t            EXEC sp_updatestats" + Environment.NewLine;
            sReturn += "            END";
            return sReturn;
        }

        #endregion

        #region Sp To Rebuild Indexes

        /// <summary>
        /// Rebuilds every index on each user table, visiting tables by name, with FILLFACTOR 90
        /// leaving each leaf page 10 percent free.
        /// </summary>
        private string getSpRebuildIndexesString()
        {
            string sReturn = "";
            sReturn += "CREATE PROCEDURE [dbo].[spRebuildIndexes]\t" + Environment.NewLine;
            sReturn += "            AS" + Environment.NewLine;
            sReturn += "            BEGIN" + Environment.NewLine;
            sReturn += "\t            DECLARE @Table VARCHAR(255)  " + Environment.NewLine;
            sReturn += "\t            DECLARE @cmd NVARCHAR(500)  " + Environment.NewLine;
            sReturn += "            \t" + Environment.NewLine;
            // The cursor is declared inside EXEC, so the OPEN, FETCH, CLOSE and DEALLOCATE below
            // can reach it only when cursors default to GLOBAL scope in this database.
            sReturn += "\t            SET @cmd = 'DECLARE TableCursor CURSOR FOR select name FROM dbo.sysobjects WHERE xtype = ''U'' order by name'  " + Environment.NewLine;
            sReturn += "" + Environment.NewLine;
            sReturn += "\t            EXEC (@cmd)  " + Environment.NewLine;
            sReturn += "\t            OPEN TableCursor   " + Environment.NewLine;
            sReturn += "" + Environment.NewLine;
            sReturn += "\t            FETCH NEXT FROM TableCursor INTO @Table   " + Environment.NewLine;
            sReturn += "\t            WHILE @@FETCH_STATUS = 0   " + Environment.NewLine;
            sReturn += "\t            BEGIN   " + Environment.NewLine;
            // The table name comes from the cursor at run time, so each ALTER INDEX ALL statement
            // is built and executed dynamically.
            sReturn += "\t               SET @cmd = 'ALTER INDEX ALL ON [' + @Table + '] REBUILD WITH (FILLFACTOR = 90)'" + Environment.NewLine;
            sReturn += "\t               EXEC (@cmd)  " + Environment.NewLine;
            sReturn += "" + Environment.NewLine;
            sReturn += "\t               FETCH NEXT FROM TableCursor INTO @Table   " + Environment.NewLine;
            sReturn += "\t            END   " + Environment.NewLine;
            sReturn += "            \t " + Environment.NewLine;
            // Closing and deallocating frees the TableCursor name for the next run.
            sReturn += "\t            CLOSE TableCursor   " + Environment.NewLine;
            sReturn += "\t            DEALLOCATE TableCursor  " + Environment.NewLine;
            sReturn += "            END";
            return sReturn;
        }

        #endregion

        #region Sp To Create Backup

        private string getSpBackupString()
        {
            string sReturn = "";
            sReturn += "CREATE PROCEDURE [dbo].[spBackup] " + Environment.NewLine;
            sReturn += "	            @filePath nvarchar(255)  ," + Environment.NewLine;
            sReturn += "	            @filesNumToSave int," + Environment.NewLine;
            sReturn += "                @doDel int," + Environment.NewLine;
            sReturn += "                @isDynamic int" + Environment.NewLine;
            sReturn += "            AS" + Environment.NewLine;
            sReturn += "            BEGIN" + Environment.NewLine;
            sReturn += "            Declare @new_device VARCHAR(255) " + Environment.NewLine;
            sReturn += "            Declare @new_file VARCHAR(255) " + Environment.NewLine;
            sReturn += "            Declare @old_device VARCHAR(255) " + Environment.NewLine;
            sReturn += "            Declare @Fname VARCHAR(255)" + Environment.NewLine;
            sReturn += "            Declare @Fpath VARCHAR(255)  " + Environment.NewLine;
            sReturn += "            Declare @dbName VARCHAR(255)  " + Environment.NewLine;
            sReturn += "            Declare @dbNameSearch VARCHAR(255)" + Environment.NewLine;
            sReturn += "" + Environment.NewLine;
            sReturn += "            Declare @oldDeviceCount int" + Environment.NewLine;
            sReturn += "            Declare @countFile int" + Environment.NewLine;
            sReturn += "" + Environment.NewLine;
            // DB_NAME() is the database the procedure runs in; it supplies both the name prefix
            // and the backup target.
            sReturn += "            set @dbName = DB_NAME()" + Environment.NewLine;
            sReturn += "            if @isDynamic = 1" + Environment.NewLine;
            sReturn += "                set @dbNameSearch = @dbName + '_backup_'" + Environment.NewLine;
            sReturn += "            ELSE" + Environment.NewLine;
            sReturn += "            BEGIN" + Environment.NewLine;
            sReturn += "                set @dbNameSearch = @dbName + '_DoNotDeleteBackup_'" + Environment.NewLine;
            sReturn += "            END" + Environment.NewLine;
            sReturn += "" + Environment.NewLine;
            // The device name is the prefix plus yyyymmdd (style 112), an underscore, and hhmmss
            // (style 108 with colons removed). The fixed-width digits make name order equal time
            // order, which the pruning cursors rely on to treat the first names as the oldest.
            // Example: database Main with @isDynamic 1 gives Main_backup_ followed by eight date
            // digits, an underscore and six time digits.
            sReturn += "            set @new_device = @dbNameSearch + convert(char(8),getdate(),112)" + "+ " + "'_' + REPLACE(convert(char(8)," + "";
            sReturn += "getdate(),108),':','')" + Environment.NewLine;
            // The C# '\\' produces one backslash, so the file is @filePath, a backslash, the
            // device name and .bak.
            sReturn += "            set @new_file= @filePath + '\\'+ @new_device + '.bak'" + Environment.NewLine;
            sReturn += "" + Environment.NewLine;
            // sp_addumpdevice registers the logical device name for the file; BACKUP writes to
            // that device, and WITH FORMAT writes new media headers, overwriting any existing
            // content.
            sReturn += "            EXEC sp_addumpdevice 'disk',@new_device,@new_file" + Environment.NewLine;
            sReturn += "            BACKUP DATABASE @dbName TO @new_device WITH FORMAT" + Environment.NewLine;
            sReturn += "            if @doDel = 1" + Environment.NewLine;
            sReturn += "             BEGIN" + Environment.NewLine;
            sReturn += "                DECLARE @File_Exists int " + Environment.NewLine;
            // Old backups are pruned only when the new backup file is found on disk.
            sReturn += "\t\t\t    EXEC Master.dbo.xp_fileexist @new_file, @File_Exists OUT " + Environment.NewLine;
            sReturn += "\t\t\t    IF @File_Exists = 1 " + Environment.NewLine;
            sReturn += "\t\t\t    BEGIN" + Environment.NewLine;
            // First pass: devices with the prefix whose physical file no longer exists are
            // unregistered; sp_dropdevice without delfile removes only the registration.
            sReturn += "                    DECLARE tmpTblDelDev CURSOR FOR Select phyname,name from sys.sysdevices where name LIKE @dbNameSearch + '%' " + "order by name asc";
            sReturn += "" + Environment.NewLine;
            sReturn += "                    OPEN tmpTblDelDev " + Environment.NewLine;
            sReturn += "                    FETCH NEXT FROM tmpTblDelDev INTO @Fpath,@Fname " + Environment.NewLine;
            sReturn += "                    WHILE (@@fetch_status = 0) " + Environment.NewLine;
            sReturn += "                    BEGIN " + Environment.NewLine;
            sReturn += "\t                    EXEC Master.dbo.xp_fileexist @Fpath, @File_Exists OUT " + Environment.NewLine;
            sReturn += "\t\t\t\t\t    IF @File_Exists <> 1" + Environment.NewLine;
            sReturn += "                        BEGIN " + Environment.NewLine;
            sReturn += "                           EXEC sp_dropdevice @Fname" + Environment.NewLine;
            sReturn += "                        END " + Environment.NewLine;
            sReturn += "\t                    FETCH NEXT FROM tmpTblDelDev INTO @Fpath,@Fname" + Environment.NewLine;
            sReturn += "                    END " + Environment.NewLine;
            sReturn += "                    CLOSE tmpTblDelDev " + Environment.NewLine;
            sReturn += "                    DEALLOCATE tmpTblDelDev " + Environment.NewLine;
            sReturn += "" + Environment.NewLine;
            // Counts the devices left after the first pass; the count includes the backup just
            // made.
            sReturn += "                    set @oldDeviceCount = (select count(name) from sys.sysdevices where name LIKE @dbNameSearch + '%')" + Environment.NewLine;
            sReturn += "" + Environment.NewLine;
            sReturn += "                    DECLARE TableCursor CURSOR FOR Select name from sys.sysdevices where name LIKE @dbNameSearch + '%' order b" + "y name asc" + Environment.NewLine;
            sReturn += "                    OPEN TableCursor " + Environment.NewLine;
            sReturn += "                    set @countFile=0" + Environment.NewLine;
            sReturn += "                    FETCH NEXT FROM TableCursor INTO @Fname " + Environment.NewLine;
            sReturn += "                    WHILE (@@fetch_status = 0) " + Environment.NewLine;
            sReturn += "                    BEGIN " + Environment.NewLine;
            sReturn += "\t                    set @countFile=@countFile + 1" + Environment.NewLine;
            // Drops the first (count minus @filesNumToSave) devices in name order, deleting their
            // files too through delfile. Example: 7 devices with @filesNumToSave 5 drop the 2
            // oldest. When @filesNumToSave is at least the count, the difference is 0 or less and
            // nothing is dropped. With @filesNumToSave 0, every matching device, the new one
            // included, is dropped.
            sReturn += "\t                    IF @countFile <= (@oldDeviceCount-@filesNumToSave)" + Environment.NewLine;
            sReturn += "                        BEGIN " + Environment.NewLine;
            sReturn += "                           EXEC sp_dropdevice @Fname,delfile " + Environment.NewLine;
            sReturn += "                        END " + Environment.NewLine;
            sReturn += "" + Environment.NewLine;
            sReturn += "\t                    FETCH NEXT FROM TableCursor INTO @Fname " + Environment.NewLine;
            sReturn += "                    END " + Environment.NewLine;
            sReturn += "" + Environment.NewLine;
            sReturn += "                    CLOSE TableCursor " + Environment.NewLine;
            sReturn += "                    DEALLOCATE TableCursor " + Environment.NewLine;
            sReturn += "                END" + Environment.NewLine;
            sReturn += "             END" + Environment.NewLine;
            sReturn += "            END";
            return sReturn;
        }
        #endregion

        #region dropSp
        /// <summary>
        /// Drops each procedure named in the fields when it exists as a SQL or CLR procedure (types
        /// P and PC); the numbered names are used only when non-empty. createSp issues plain CREATE
        /// PROCEDURE, which fails for an existing name, so this has to run before it whenever the
        /// procedures may already exist.
        /// </summary>
        public void dropSp()
        {
            string sql = string.Empty;

            // One try covers all the drops, so the first failure skips the remaining ones; because
            // sql holds the statement being run, the log shows the one that failed.
            try
            {
                // The {0} placeholder appears twice, and both are filled from the same name.
                sql = string.Format("IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[{0}]') AND type in (N'P', N'PC'))" + Environment.NewLine +
                                              "                                              DROP PROCEDURE [dbo].[{0}]", spName);
                clsGlobal.executeNonQuery(sql);
                if (spName2.Length > 0)
                {
                    sql = string.Format("IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[{0}]') AND type in (N'P', N'PC'))" + Environment.NewLine +
                                              "                                              DROP PROCEDURE [dbo].[{0}]", spName2);
                    clsGlobal.executeNonQuery(sql);
                }
                if (spName3.Length > 0)
                {
                    sql = string.Format("IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[{0}]') AND type in (N'P', N'PC'))" + Environment.NewLine +
                                              "                                              DROP PROCEDURE [dbo].[{0}]", spName3);
                    clsGlobal.executeNonQuery(sql);
                }
                if (spName4.Length > 0)
                {
                    sql = string.Format("IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[{0}]') AND type in (N'P', N'PC'))" + Environment.NewLine +
                                              "                                              DROP PROCEDURE [dbo].[{0}]", spName4);
                    clsGlobal.executeNonQuery(sql);
                }
            }
            catch (System.Exception e)
            {
                clsGlobal.logErr("ERROR clsSp.dropSp sql: " + sql, e.Message);
            }

        }
        #endregion

        #region createSp
        /// <summary>
        /// Runs the main script, then the numbered scripts 2, 3 and 4 in that order when they are
        /// non-empty. One try covers them all, so an error skips the later scripts, and the log
        /// entry always carries spCreateSqlStr, whichever script threw.
        /// </summary>
        public void createSp()
        {
            try
            {
                clsGlobal.executeNonQuery(spCreateSqlStr);
                if (spCreateSqlStr2.Length > 0)
                {
                    clsGlobal.executeNonQuery(spCreateSqlStr2);
                }
                if (spCreateSqlStr3.Length > 0)
                {
                    clsGlobal.executeNonQuery(spCreateSqlStr3);
                }
                if (spCreateSqlStr4.Length > 0)
                {
                    clsGlobal.executeNonQuery(spCreateSqlStr4);
                }
            }
            catch (System.Exception e)
            {
                clsGlobal.logErr("ERROR clsSp.createSp sql: " + spCreateSqlStr, e.Message);
            }
        }
        #endregion

        /// <summary>
        /// Sets the server-wide options that the sp_OA calls in spSecSqlNotify need. 'Ole
        /// Automation Procedures' is an advanced option, so 'show advanced options' has to be on
        /// and applied with RECONFIGURE before it can be set.
        /// </summary>
        public void enableOleAutomation()
        {

            string sql = string.Empty;

            try
            {
                sql = "EXEC sp_configure 'show advanced options', 1" + Environment.NewLine +
                      "                RECONFIGURE WITH OVERRIDE" + Environment.NewLine +
                      "                EXEC sp_configure 'Ole Automation Procedures', 1" + Environment.NewLine +
                      "                RECONFIGURE WITH OVERRIDE";

                clsGlobal.executeNonQuery(sql);
            }
            catch (System.Exception e)
            {
                clsGlobal.logErr("ERROR clsSp.enableOleAutomation sql: " + sql, e.Message);
            }

        }


    }
}
