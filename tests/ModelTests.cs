/*
 * Tests the message model against the seeded demo data through navigation, lookup, default, add,
 * update, delete, search and user-defined calls. Each test gets a model on a new writeable
 * StreamContext from Model, drives it, and reads the outcome from the returned entity's fields and
 * Exceptions. When a test checks the table itself, it first ends the model's work with Commit or
 * Close and then uses Sql. Failures come back as codes in Exceptions, except a malformed lookup
 * column, which throws.
 */
using System;
using System.Linq;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;
using Xunit;

namespace UID02187A.Tests
{
    /// <summary>UID02187AM joined as the action joins it, on a writeable context.</summary>
    public class ModelTests : Database
    {
        /// <summary>
        /// The context of the model built last. Model replaces it on each call, and tests commit or
        /// close it before they read or change the table through Sql.
        /// </summary>
        private StreamContext _trans;

        /// <summary>
        /// The properties are set in the object initializer, so Trans, ZZLiveBlock and ZZLOGON_ID
        /// are in place before Initialize runs. The default logon demo holds the seeded rights, and
        /// nobody is used to show refusals.
        /// </summary>
        private UID02187AM Model(string logon = "demo")
        {
            _trans = new StreamContext("IXLELIN") { Writeable = true };
            UID02187AM model = new UID02187AM { Trans = _trans, ZZLiveBlock = "DEMO", ZZLOGON_ID = logon };
            model.Initialize();
            return model;
        }

        /// <summary>
        /// Sends one event: the code goes in UDEF_CODE and the current key in SMS_ID of a blank
        /// entity, and an empty key stands for no record on screen. Passing args lets lookup tests
        /// carry LOOKUP_DATA and LOOKUP_COLUMN_NAME in Data.
        /// </summary>
        private static UID02187AE Retrieve(UID02187AM model, string code, string key = "", XEventArgs args = null)
        {
            args = args ?? new XEventArgs();
            args.UDEF_CODE = code;
            return model.Retrieves(args, new UID02187AE { SMS_ID = key });
        }

        /// <summary>
        /// Joins the error codes with commas, so no error reads as an empty string and a single
        /// failure as its bare code, such as DataEOF.
        /// </summary>
        private static string Error(UID02187AE entity) { return string.Join(",", entity.Exceptions.Select(e => e.Logistic)); }

        /// <summary>
        /// A full entity for the edit methods with a fixed sender and add date, where only the key
        /// and title vary.
        /// </summary>
        private static UID02187AE Message(string key, string title)
        {
            return new UID02187AE { SMS_ID = key, SMS_SENDER = "demo", SMS_TITLE = title, ZADD_DATE = new DateTime(2026, 12, 3) };
        }

        [Fact]
        public void Retrieves_navigate_and_stop_at_the_ends()
        {
            UID02187AM model = Model();
            Assert.Equal("Welcome", Retrieve(model, "FIRST").SMS_TITLE);
            // The seed holds two messages, 000000000001 Welcome and 000000000002 Meeting. FIRST
            // and LAST land on them, and the record comes back Verified.
            UID02187AE last = Retrieve(model, "LAST");
            Assert.Equal("000000000002", last.SMS_ID);
            Assert.Equal("Verified", last.DATA_STATUS_CODE);
            // NEXT needs no stored key to start from: from 000000000000 it moves on to the next
            // stored key.
            Assert.Equal("2026/12/01 09:00:00", Retrieve(model, "NEXT", "000000000000").UZADD_DATE);
            Assert.Equal("000000000001", Retrieve(model, "PREV", "000000000002").SMS_ID);
            // Stepping past an end leaves an error code instead of a record: DataEOF after the
            // last key, DataBOF before the first.
            Assert.Equal("DataEOF", Error(Retrieve(model, "NEXT", "000000000002")));
            Assert.Equal("DataBOF", Error(Retrieve(model, "PREV", "000000000001")));
            // ACTIVETAB and an empty code reload the key passed in, while CANCEL from 000000000002
            // returns 000000000001.
            Assert.Equal("000000000002", Retrieve(model, "ACTIVETAB", "000000000002").SMS_ID);
            Assert.Equal("Meeting", Retrieve(model, "", "000000000002").SMS_TITLE);
            Assert.Equal("000000000001", Retrieve(model, "CANCEL", "000000000002").SMS_ID);
        }

        [Fact]
        public void Retrieves_on_an_empty_table_is_DataBlank_and_ZZOrderByAsc_NO_reverses()
        {
            // With ZZOrderByAsc set to NO the order flips: FIRST yields the higher key, NEXT moves
            // downwards, and PREV from the top key gives DataBOF.
            Sql("INSERT INTO ZZSETTING VALUES ('ZZOrderByAsc', 'NO')");
            UID02187AM model = Model();
            Assert.Equal("000000000002", Retrieve(model, "FIRST").SMS_ID);
            Assert.Equal("000000000001", Retrieve(model, "NEXT", "000000000002").SMS_ID);
            Assert.Equal("DataBOF", Error(Retrieve(model, "PREV", "000000000002")));
            // The context is closed before the table is emptied, and a new model is built on the
            // empty table.
            _trans.Close();
            Sql("DELETE FROM ZNSMSTBM");
            model = Model();
            // With no rows, FIRST and LAST report DataBlank, yet CANCEL still returns an entity
            // marked Verified.
            Assert.Equal("DataBlank", Error(Retrieve(model, "FIRST")));
            Assert.Equal("DataBlank", Error(Retrieve(model, "LAST")));
            Assert.Equal("Verified", Retrieve(model, "CANCEL").DATA_STATUS_CODE);
        }

        [Fact]
        public void Lookup_finds_the_first_match_on_one_column_or_any_column()
        {
            UID02187AM model = Model();
            XEventArgs one = new XEventArgs();
            one.Data["LOOKUP_DATA"] = "meet";
            one.Data["LOOKUP_COLUMN_NAME"] = "ZNSMSTBM.SMS_TITLE";
            // A single column is searched for part of its text regardless of case: meet finds
            // Meeting.
            Assert.Equal("000000000002", Retrieve(model, "LOOKUP", "", one).SMS_ID);
            XEventArgs any = new XEventArgs();
            any.Data["LOOKUP_DATA"] = "board";
            // A list starting with a semicolon searches every listed column; board matches neither
            // seed title, so the hit comes from another column.
            any.Data["LOOKUP_COLUMN_NAME"] = ";ZNSMSTBM.SMS_ID;ZNSMSTBM.SMS_SENDER;ZNSMSTBM.SMS_INCEPT;ZNSMSTBM.SMS_TITLE;ZNSMSTBM.SMS_CONTENT";
            Assert.Equal("000000000001", Retrieve(model, "LOOKUP", "", any).SMS_ID);
            any.Data["LOOKUP_DATA"] = "nowhere";
            // No match is not an error: the entity comes back Unproven with an empty Exceptions
            // list.
            UID02187AE none = Retrieve(model, "LOOKUP", "", any);
            Assert.Equal("Unproven", none.DATA_STATUS_CODE);
            Assert.Empty(none.Exceptions);
            // A column name carrying more than a column name is rejected by an ArgumentException
            // thrown out of Retrieves, not by an error code.
            one.Data["LOOKUP_COLUMN_NAME"] = "SMS_TITLE; DROP TABLE ZNSMSTBM";
            Assert.Throws<ArgumentException>(() => Retrieve(model, "LOOKUP", "", one));
        }

        [Fact]
        public void Default_fills_a_new_message_also_over_a_record_on_screen()
        {
            UID02187AM model = Model();
            // Although given the record on screen, Default returns a new message: key
            // 000000000003, one past the highest seeded key, the logon as sender, blank text
            // fields, unread, and the current time.
            UID02187AE entity = model.Default(Retrieve(model, "FIRST"));
            Assert.Equal("000000000003", entity.SMS_ID);
            Assert.Equal("demo", entity.SMS_SENDER);
            Assert.Equal("", entity.SMS_INCEPT + entity.SMS_TITLE + entity.SMS_CONTENT);
            Assert.False(entity.READ_BIT);
            Assert.True((DateTime.Now - entity.ZADD_DATE).TotalMinutes < 1);
        }

        [Fact]
        public void AddNew_inserts_with_audit_and_security_stamps_and_refuses_a_key_in_use()
        {
            UID02187AM model = Model();
            // The second Default runs after the first AddNew and picks a greater key, so the row
            // just added counts when the next key is chosen.
            UID02187AE first = model.AddNew(model.Default(new UID02187AE()));
            UID02187AE second = model.AddNew(model.Default(new UID02187AE()));
            Assert.Empty(first.Exceptions.Concat(second.Exceptions));
            Assert.NotEqual(first.SMS_ID, second.SMS_ID);
            Assert.True(string.CompareOrdinal(second.SMS_ID, first.SMS_ID) > 0);
            Assert.Equal("demo", first.UZADD_USER);
            // A key already stored is refused with DataExist.
            Assert.Equal("DataExist", Error(model.AddNew(Message("000000000001", "x"))));
            _trans.Commit();
            // The row is stamped with the logon as ZADD_USER, the live block as ZSECURITY_CODE1
            // and 50 as ZSECURITY_RIGHT.
            Assert.Equal("demo|DEMO|50", Sql("SELECT ZADD_USER || '|' || ZSECURITY_CODE1 || '|' || ZSECURITY_RIGHT FROM ZNSMSTBM WHERE SMS_ID = '" + second.SMS_ID + "'"));
        }

        [Fact]
        public void Update_changes_the_row_and_stamps_the_change()
        {
            UID02187AM model = Model();
            UID02187AE entity = Retrieve(model, "FIRST");
            entity.SMS_TITLE = "Changed";
            entity = model.Update(entity);
            Assert.Equal("demo", entity.UZCHG_USER);
            Assert.NotEqual("", entity.UZCHG_DATE);
            // Update needs a key: a blank key gives DataMiss, and an unknown key gives DataNotFd.
            Assert.Equal("DataMiss", Error(model.Update(Message("", "x"))));
            Assert.Equal("DataNotFd", Error(model.Update(Message("999999999999", "x"))));
            _trans.Commit();
            Assert.Equal("Changed|demo", Sql("SELECT SMS_TITLE || '|' || ZCHG_USER FROM ZNSMSTBM WHERE SMS_ID = '000000000001'"));
        }

        [Fact]
        public void Delete_removes_the_row()
        {
            UID02187AM model = Model();
            // The first Delete succeeds. A blank key gives DataMiss, and deleting the same key
            // again gives DataNotFd, which leaves one of the two seed rows.
            Assert.Empty(model.Delete(new UID02187AE { SMS_ID = "000000000001" }).Exceptions);
            Assert.Equal("DataMiss", Error(model.Delete(new UID02187AE())));
            Assert.Equal("DataNotFd", Error(model.Delete(new UID02187AE { SMS_ID = "000000000001" })));
            _trans.Commit();
            Assert.Equal("1", Sql("SELECT COUNT(*) FROM ZNSMSTBM"));
        }

        [Fact]
        public void A_user_without_rights_is_refused_and_rows_beyond_the_grant_are_not_found()
        {
            UID02187AM model = Model("nobody");
            // A logon without rights is refused each operation with a code naming the missing
            // right.
            Assert.Equal("NotAccessRight", Error(Retrieve(model, "FIRST")));
            Assert.Equal("NotAccessRight", Error(model.Search(new XEventArgs(), new UID02187AE())));
            Assert.Equal("NotAddnewRight", Error(model.AddNew(Message("000000000009", "x"))));
            Assert.Equal("NotUpdateRight", Error(model.Update(Message("000000000001", "x"))));
            Assert.Equal("NotDeleteRight", Error(model.Delete(Message("000000000001", "x"))));
            _trans.Close();
            // Raising row 000000000001's ZSECURITY_RIGHT to 90 takes it out of navigation, and the
            // edit methods answer DataNotFd rather than a rights error.
            Sql("UPDATE ZNSMSTBM SET ZSECURITY_RIGHT = 90 WHERE SMS_ID = '000000000001'");
            model = Model();
            Assert.Equal("000000000002", Retrieve(model, "FIRST").SMS_ID);
            Assert.Equal("DataNotFd", Error(model.Update(Message("000000000001", "x"))));
            Assert.Equal("DataNotFd", Error(model.Delete(Message("000000000001", "x"))));
            _trans.Close();
            // With ZZDATAGRANT emptied no row is visible, so FIRST reports DataBlank.
            Sql("DELETE FROM ZZDATAGRANT");
            Assert.Equal("DataBlank", Error(Retrieve(Model(), "FIRST")));
        }

        [Fact]
        public void Search_lists_the_query_rows_with_their_PK_DATA()
        {
            UID02187AM model = Model();
            XEventArgs args = new XEventArgs { Top = 10 };
            Assert.Equal(2, model.Search(args, new UID02187AE()).Wxf.Rows.Count);
            // T1 names a column and V1 the text to look for in it, which leaves only Meeting.
            args.Data["T1"] = "SMS_TITLE";
            args.Data["V1"] = "meet";
            Wxf wxf = model.Search(args, new UID02187AE()).Wxf;
            Assert.Equal(6, wxf.Columns.Count);
            Assert.Equal("Meeting", Assert.Single(wxf.Rows).Values["SMS_TITLE"]);
            // PK_DATA holds name=value pairs joined by | with Base64 values, and it matches the
            // PK_DATA of an entity with the same SMS_ID.
            Spliter spliter = new Spliter(wxf.Rows[0].PK_DATA) { Separator = '|', Separatorb = '=', DecodeBase64 = true };
            spliter.Split();
            Assert.Equal("000000000002", spliter["SMS_ID"]);
            Assert.Equal(new UID02187AE { SMS_ID = "000000000002" }.PK_DATA, wxf.Rows[0].PK_DATA);
        }

        [Fact]
        public void UserDefine_returns_the_entity_as_it_came()
        {
            UID02187AE entity = Message("000000000001", "x");
            // UserDefine hands back the very instance it was given.
            Assert.Same(entity, Model().UserDefine(new XEventArgs(), entity));
        }

        [Fact]
        public void Commit_keeps_changes_and_Close_without_Commit_rolls_them_back()
        {
            UID02187AM model = Model();
            // Only the committed add survives. Close rolls back the second add, and calling Close
            // again does not throw.
            model.AddNew(Message("000000000005", "kept"));
            _trans.Commit();
            model.AddNew(Message("000000000006", "dropped"));
            _trans.Close();
            _trans.Close();
            Assert.Equal("000000000005", Sql("SELECT group_concat(SMS_ID) FROM ZNSMSTBM WHERE SMS_ID > '000000000002'"));
        }
    }
}
