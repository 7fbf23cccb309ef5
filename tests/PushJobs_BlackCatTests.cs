/*
 * Exercises the SR4 platform handlers over HTTP in both directions. Outbound tests fill tables,
 * queue rows and fire each handler once, then read the HttpPeer's requests in send order and check
 * their fields and an empty queue. The photo test writes small PNG files under a temp folder named
 * in InitTktInfo and expects GIF data back in Base64. Inbound tests use DropFile to write
 * DES-encrypted Base64 files into per-kind folders under the LandedorFilePath setting. They then
 * fire the matching handler and check the database changes and that applied files are deleted.
 * Each inbound test deletes the whole root first and last, so files from other tests cannot leak
 * in.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using ThirdServiceLib.ThirdServiceServer;
using Xunit;

namespace ThirdServiceLib.Tests
{
    /// <summary>
    /// BlackCat (SR4) over HTTP: its batches are removed from the queue once sent.
    /// </summary>
    public class PushJobs_BlackCatTests
    {
        /// <summary>
        /// Every test here needs the platform row with its BP1 link and the lot row; the caller
        /// disposes the peer.
        /// </summary>
        static HttpPeer Setup()
        {
            var peer = new HttpPeer();
            PushJobs.Platform("SR4", peer.Port, "BP1");
            TestDb.Exec(PushJobs.Lot);
            return peer;
        }

        [Fact]
        public void EntryExitRecordsAndBase64GifPhotos()
        {
            // A fresh folder per run; the trailing separator lets images + name form a file path,
            // and the same string is stored as ImageAdr.
            string images = Path.Combine(Path.GetTempPath(), "pms_img_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(images);
            // Writes 4×4 PNG files; the photo messages are later checked to hold GIF data, so the
            // handlers convert the format.
            foreach (var name in new[] { "t1.png", "t2.png", "m1.png", "m2.png" })
                using (var bmp = new Bitmap(4, 4))
                    bmp.Save(images + name, System.Drawing.Imaging.ImageFormat.Png);
            using (var peer = Setup())
            {
                TestDb.Exec($"insert into InitTktInfo(ImageAdr) values ('{images}')");
                TestDb.Exec(@"insert into TmpCdInOutInfoTemp(serialNum, cd_id, inTm, outTm, inPic, outPic) values
                    ('T1', '粤A1', '2024-05-01 08:00:00', null, 't1.png', null),
                    ('T2', '粤A2', '2024-05-01 08:00:00', '2024-05-01 09:00:00', null, 't2.png')");
                TestDb.Exec(@"insert into MonCdInOutInfoTemp(serialNum, cdId, inTm, outTm, inPic, outPic) values
                    ('M1', '粤B1', '2024-05-01 08:00:00', null, 'm1.png', null),
                    ('M2', '粤B2', '2024-05-01 08:00:00', '2024-05-01 09:00:00', null, 'm2.png')");
                // Each table gets four queue rows, eight in all; the four record and four photo
                // messages below must clear them all.
                foreach (var table in new[] { "TmpCdInOutInfoTemp", "MonCdInOutInfoTemp" })
                {
                    string key = table.StartsWith("Tmp") ? "T" : "M";
                    PushJobs.Queue(table, 1, key + "1", "SR4");
                    PushJobs.Queue(table, 2, key + "2", "SR4");
                    PushJobs.Queue(table, 4, key + "1", "SR4");
                    PushJobs.Queue(table, 5, key + "2", "SR4");
                }

                PushJobs.Tick(TimerElapseOperate.Push_PlateTempPark_InBaseInfo_BlackCat_elapseOperate);
                PushJobs.Tick(TimerElapseOperate.Push_PlateTempPark_OutBaseInfo_BlackCat_elapseOperate);
                PushJobs.Tick(TimerElapseOperate.Push_PlateFixPark_InBaseInfo_BlackCat_elapseOperate);
                PushJobs.Tick(TimerElapseOperate.Push_PlateFixPark_OutBaseInfo_BlackCat_elapseOperate);
                // The records are read only after all four ticks; the peer keeps them in send
                // order.
                var records = Enumerable.Range(0, 4).Select(i => PushJobs.Next(peer, "InoutRecord")["list"][0]).ToList();
                // recordType is 0 for the rows without outTm and 1 for those with one.
                Assert.Equal(new[] { "粤A1/0", "粤A2/1", "粤B1/0", "粤B2/1" }, records.Select(r => r["carNo"] + "/" + r["recordType"]));

                PushJobs.Tick(TimerElapseOperate.Push_PlateTempPark_InPhoto_BlackCat_elapseOperate);
                PushJobs.Tick(TimerElapseOperate.Push_PlateTempPark_OutPhoto_BlackCat_elapseOperate);
                PushJobs.Tick(TimerElapseOperate.Push_PlateFixPark_InPhoto_BlackCat_elapseOperate);
                PushJobs.Tick(TimerElapseOperate.Push_PlateFixPark_OutPhoto_BlackCat_elapseOperate);
                var photos = Enumerable.Range(0, 4).Select(i => PushJobs.Next(peer, "InoutPic")["list"][0]).ToList();
                Assert.Equal(new[] { "t1.png", "t2.png", "m1.png", "m2.png" }, photos.Select(p => (string)p["picName"]));
                // Decodes picStr and checks that the bytes begin with GIF8, the start of every GIF
                // header.
                Assert.All(photos, p => Assert.StartsWith("GIF8", Encoding.ASCII.GetString(Convert.FromBase64String((string)p["picStr"]))));
                Assert.Equal(0L, PushJobs.Queued());
            }
            Directory.Delete(images, true);
        }

        [Fact]
        public void PaymentsForcedOpeningsMonthlyCardsAndLicencePlates()
        {
            using (var peer = Setup())
            {
                // Amounts are sent in hundredths: addMonLater 12.5 becomes fullFee 1250 and
                // addMonReal 10.25 becomes payFee 1025; Remark 3 arrives as payType 4.
                TestDb.Exec("insert into AddMonToTmpDealTemp(id, serialNum, cd_id, addMonLater, addMonReal, Remark, addmsg3) values (5, 'T9', '粤A5', 12.5, 10.25, '3', '2024-05-01 09:00:00')");
                TestDb.Exec("insert into ForceOpenBanister(id, devTag, devAdr, doTm) values (7, '验票机', 'D02', '2024-05-01 08:00:00')");
                // cdCode C001 is sent as custCode and kd_id 3 as monthTypeId.
                TestDb.Exec("insert into MonCdBscInfo(cdId, ParkID, cdCode, kd_id, st_tm, ov_tm) values ('粤C1', 'P1', 'C001', 3, '2024-05-01 00:00:00', '2024-06-01 00:00:00')");
                TestDb.Exec("insert into LicensePlate(CarNo, ParkID, Name, ExpireEnd, ExpireStart, IssueTime) values ('粤D1', 'P1', 'Zhao', '2025-01-01', '2024-01-01', '2024-01-01')");
                PushJobs.Queue("AddMonToTmpDealTemp", 3, "5", "SR4");
                PushJobs.Queue("ForceOpenBanister", 1, "7", "SR4");
                PushJobs.Queue("MonCdBscInfo", 1, "粤C1", "SR4");
                PushJobs.Queue("LicensePlate", 1, "粤D1", "SR4");

                // Each tick is read at once, so an extra or missing request shows up as a wrong
                // path in the next read.
                PushJobs.Tick(TimerElapseOperate.Push_PayBaseInfo_BlackCat_elapseOperate);
                var pay = PushJobs.Next(peer, "PayInfo")["list"][0];
                Assert.Equal("粤A5/1250/1025/4", pay["carNo"] + "/" + pay["fullFee"] + "/" + pay["payFee"] + "/" + pay["payType"]);
                PushJobs.Tick(TimerElapseOperate.Push_ForceOpenBanister_BlackCat_elapseOperate);
                var open = PushJobs.Next(peer, "ExpOpenRecord")["list"][0];
                Assert.Equal("D02/1", open["stationId"] + "/" + open["inoutType"]);
                PushJobs.Tick(TimerElapseOperate.Push_MontCardInfo_BlackCat_elapseOperate);
                var card = PushJobs.Next(peer, "CarInfo")["monthCarList"][0];
                Assert.Equal("粤C1/C001/3", card["carNo"] + "/" + card["custCode"] + "/" + card["monthTypeId"]);
                PushJobs.Tick(TimerElapseOperate.Push_CertificateInfo_BlackCat_elapseOperate);
                var plate = PushJobs.Next(peer, "LicensePlate")["list"][0];
                Assert.Equal("粤D1/Zhao", plate["carNo"] + "/" + plate["name"]);
                Assert.Equal(0L, PushJobs.Queued());
            }
        }

        [Fact]
        public void DailyBillSendsYesterdaysPayments()
        {
            using (var peer = Setup())
            {
                // Built from today's date so the test holds on any day: yesterday's 10:00 row is
                // billed, and today's T2 row is not.
                string yesterday = DateTime.Today.AddDays(-1).AddHours(10).ToString("yyyy-MM-dd HH:mm:ss");
                TestDb.Exec($@"insert into AddMonToTmpDealTemp(serialNum, cd_id, addMonLater, addMonReal, Remark, addmsg3) values
                    ('T1', '粤A1', 8, 8, '1', '{yesterday}'), ('T2', '粤A2', 3, 3, '1', '{DateTime.Today:yyyy-MM-dd} 10:00:00')");

                // No queue rows are added; the bill comes straight from AddMonToTmpDealTemp, and
                // this handler takes the transport.
                PushJobs.Tick(TimerElapseOperate.Push_RecordBill_BlackCat_elapseOperate, PushJobs.Transport("SR4"));

                var bill = PushJobs.Next(peer, "RecordBill")["list"];
                Assert.Single(bill);
                // addMonLater 8 becomes fullFee 800.
                Assert.Equal("T1/粤A1/800", bill[0]["recordId"] + "/" + bill[0]["carNo"] + "/" + bill[0]["fullFee"]);
            }
        }

        [Fact]
        public void PlatformFilesAreDecryptedAndApplied()
        {
            // The folder is wiped first so files left by an earlier run or test cannot be applied
            // here.
            string root = Path.GetFullPath(ConfigurationManager.AppSettings["LandedorFilePath"]);
            if (Directory.Exists(root))
                Directory.Delete(root, true);
            long start = 1714492800000, end = 1717171200000; // 2024-05-01 .. 2024-06-01 (UTC)
            using (var peer = Setup())
            {
                // Both cards start with isOpen 1.
                TestDb.Exec("insert into MonCdBscInfo(cdId, ParkID, isOpen) values ('粤C1', 'P1', 1), ('粤C2', 'P1', 1)");
                // The count_fee list is forwarded to the platform, as the CountFee request below
                // shows.
                DropFile(root, "count_fee", "{\"countList\":[{\"carNo\":\"粤F1\"}]}");
                // Blacklisting 粤C1 sets its isOpen to 3.
                DropFile(root, "white_black", "{\"blackCarList\":[{\"carNo\":\"粤C1\",\"parkId\":\"P1\",\"type\":\"0\"}]}");
                // payFee 30000 is stored as realPay 300, in hundredths again.
                DropFile(root, "card_fee_change", $"{{\"monthList\":[{{\"carNo\":\"粤C2\",\"payTime\":\"{start}\",\"payFee\":\"30000\",\"startTime\":\"{start}\",\"endTime\":\"{end}\"}}]}}");
                // The first entry has a non-numeric monthTypeId and no name; only the second,
                // named Wang, is checked.
                DropFile(root, "card_add", $"{{\"monthList\":[{{\"type\":\"0\",\"carNo\":\"粤E0\",\"monthTypeId\":\"x\"}},{{\"type\":\"0\",\"carNo\":\"粤E1\",\"monthTypeId\":\"3\",\"custName\":\"Wang\",\"startTime\":\"{start}\",\"endTime\":\"{end}\"}}]}}");
                var http = PushJobs.Transport("SR4");

                PushJobs.Tick(TimerElapseOperate.Push_CountFee_BlackCat_elapseOperate, http);
                Assert.Equal("粤F1", (string)PushJobs.Next(peer, "CountFee")["list"][0]["carNo"]);
                PushJobs.Tick(TimerElapseOperate.Push_WhiteAndBlack_BlackCat_elapseOperate, http);
                PushJobs.Tick(TimerElapseOperate.Push_CardFeeChange_BlackCat_elapseOperate, http);
                PushJobs.Tick(TimerElapseOperate.Push_CardAdd_BlackCat_elapseOperate, http);

                Assert.Equal(3L, TestDb.Scalar("select isOpen from MonCdBscInfo where cdId='粤C1'"));
                Assert.Equal(300.0, Convert.ToDouble(TestDb.Scalar("select realPay from MonCdAddMonInfoTemp where cdId='粤C2'")));
                Assert.Equal("Wang", TestDb.Scalar("select name from MonCdBscInfo where cdId='粤E1'"));
                // Every applied file is deleted, including the count_fee one.
                Assert.Empty(Directory.GetFiles(root, "*", SearchOption.AllDirectories));
            }
            Directory.Delete(root, true);
        }

        [Fact]
        public void CardAddedFromFileIsThenBlackListed()
        {
            string root = Path.GetFullPath(ConfigurationManager.AppSettings["LandedorFilePath"]);
            if (Directory.Exists(root))
                Directory.Delete(root, true);
            using (var peer = Setup())
            {
                var http = PushJobs.Transport("SR4");
                DropFile(root, "card_add", "{\"monthList\":[{\"type\":\"0\",\"carNo\":\"粤E2\",\"monthTypeId\":\"3\",\"custName\":\"Li\",\"startTime\":\"1714492800000\",\"endTime\":\"1717171200000\"}]}");
                // The card must exist before the blacklist file can change it, so card_add is
                // applied on an earlier tick.
                PushJobs.Tick(TimerElapseOperate.Push_CardAdd_BlackCat_elapseOperate, http);
                DropFile(root, "white_black", "{\"blackCarList\":[{\"carNo\":\"粤E2\",\"parkId\":\"P1\",\"type\":\"0\"}]}");
                PushJobs.Tick(TimerElapseOperate.Push_WhiteAndBlack_BlackCat_elapseOperate, http);

                Assert.Equal(3L, TestDb.Scalar("select isOpen from MonCdBscInfo where cdId='粤E2'"));
            }
            Directory.Delete(root, true);
        }

        [Fact]
        public void ListFileThatFailsIsKeptAndAppliedOnALaterTick()
        {
            string root = Path.GetFullPath(ConfigurationManager.AppSettings["LandedorFilePath"]);
            if (Directory.Exists(root))
                Directory.Delete(root, true);
            using (var peer = Setup())
            {
                var http = PushJobs.Transport("SR4");
                DropFile(root, "white_black", "{\"blackCarList\":[{\"carNo\":\"粤E3\",\"parkId\":\"P1\",\"type\":\"0\"}]}");
                // No card row exists yet, so this file cannot be applied and stays in its folder.
                PushJobs.Tick(TimerElapseOperate.Push_WhiteAndBlack_BlackCat_elapseOperate, http);
                Assert.Single(Directory.GetFiles(root, "*", SearchOption.AllDirectories));

                TestDb.Exec("insert into MonCdBscInfo(cdId, ParkID, isOpen) values ('粤E3', 'P1', 1)");
                // With the card present, the same file is applied on this tick and then deleted.
                PushJobs.Tick(TimerElapseOperate.Push_WhiteAndBlack_BlackCat_elapseOperate, http);
                Assert.Equal(3L, TestDb.Scalar("select isOpen from MonCdBscInfo where cdId='粤E3'"));
                Assert.Empty(Directory.GetFiles(root, "*", SearchOption.AllDirectories));
            }
            Directory.Delete(root, true);
        }

        /// <summary>A file as the platform drops it: DES (ECB, PKCS7) with LandedorFileKey, Base64.</summary>
        static void DropFile(string root, string folder, string json)
        {
            // DES takes an 8-byte key, so the setting must encode to exactly 8 UTF-8 bytes or
            // setting Key throws.
            byte[] key = Encoding.UTF8.GetBytes(ConfigurationManager.AppSettings["LandedorFileKey"]);
            // ECB ignores the IV, so the value given for IV has no effect.
            using (var des = new DESCryptoServiceProvider { Mode = CipherMode.ECB, Padding = PaddingMode.PKCS7, Key = key, IV = key })
            {
                byte[] plain = Encoding.UTF8.GetBytes(json);
                // PKCS7 pads to whole 8-byte blocks, so 20 bytes of JSON become 24 bytes of
                // ciphertext.
                byte[] cipher = des.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
                Directory.CreateDirectory(Path.Combine(root, folder));
                // Each file is named after its folder, such as card_add/card_add.txt, and holds
                // the ciphertext as Base64 text.
                File.WriteAllText(Path.Combine(root, folder, folder + ".txt"), Convert.ToBase64String(cipher));
            }
        }
    }
}
