/*
 * Checks cf_XML_data and cf_comm_data against expected results, using files written to the temp
 * folder. Each XML test builds its own cf_XML_data, writes the input text with WriteTemp and calls
 * read_xml_data_file. It then compares the name=value strings from Pairs and the count-bounded
 * leading slices of the P, S and M arrays. The comm test works on static state in cf_comm_data, so
 * it sets the current index itself before writing.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Centurion_Plus_Setpoint_Editor
{
    public class SetpointEditorTests
    {
        /// <summary>
        /// In the sample input, top-level elements hold plain text, and each list group holds a
        /// Total element followed by numbered entries. The tests expect the Total values to show up
        /// among the program pairs, such as TotalPNumbers=2, while the numbered entries go to the
        /// lists.
        /// </summary>
        private const string Setpoints =
            "<Root>\n" +
            "  <ProgramName>Unit 1</ProgramName>\n" +
            "  <Version>2.1</Version>\n" +
            "  <PNumbers><TotalPNumbers>2</TotalPNumbers><P0>120</P0><P1>130</P1></PNumbers>\n" +
            "  <SNumbers><TotalSNumbers>1</TotalSNumbers><S0>7</S0></SNumbers>\n" +
            "  <MNumbers><TotalMNumbers>3</TotalMNumbers><M0>a</M0><M1>b</M1><M2>c</M2></MNumbers>\n" +
            "</Root>\n";

        /// <summary>
        /// A new GUID name for each call keeps tests from overwriting each other's files, and the
        /// files stay in the temp folder.
        /// </summary>
        private static string WriteTemp(string text)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Joins the parallel name and data arrays into name=value strings up to s32_program_count,
        /// so one assertion checks both arrays and their order.
        /// </summary>
        private static string[] Pairs(cf_XML_data data)
        {
            return Enumerable.Range(0, data.s32_program_count)
                .Select(i => data.XML_program_name[i] + "=" + data.XML_program_data[i]).ToArray();
        }

        [Fact]
        public void Load_StoresProgramPairsWithTotalsAndTheThreeLists()
        {
            var data = new cf_XML_data();

            Assert.True(data.read_xml_data_file(WriteTemp(Setpoints)));

            Assert.Equal(new[] { "ProgramName=Unit 1", "Version=2.1", "TotalPNumbers=2", "TotalSNumbers=1", "TotalMNumbers=3" }, Pairs(data));
            Assert.Equal(new[] { "120", "130" }, data.XML_pnumbers.Take(data.s32_pnum_count));
            Assert.Equal(new[] { "7" }, data.XML_snumbers.Take(data.s32_snum_count));
            Assert.Equal(new[] { "a", "b", "c" }, data.XML_mnumbers.Take(data.s32_mnum_count));
        }

        [Fact]
        public void Load_BadXml_ReturnsFalseAndKeepsWhatWasReadBefore()
        {
            var data = new cf_XML_data();
            // PNumbers is never closed, so the XML is not well formed and fails at </Root>. The
            // test expects what was stored before the failure to remain: two pairs and the single
            // P value 1.
            string bad = "<Root><ProgramName>X</ProgramName><PNumbers><TotalPNumbers>2</TotalPNumbers><P0>1</P0><P1>2</P1></Root>";

            Assert.False(data.read_xml_data_file(WriteTemp(bad)));

            Assert.Equal(new[] { "ProgramName=X", "TotalPNumbers=2" }, Pairs(data));
            Assert.Equal(new[] { "1" }, data.XML_pnumbers.Take(data.s32_pnum_count));
        }

        [Fact]
        public void Reload_AfterClearingCounts_StartsFromZero()
        {
            var data = new cf_XML_data();
            data.read_xml_data_file(WriteTemp(Setpoints));

            // Counts are reset before the second read. The asserts then expect the same totals as
            // a single read, with the new name at index 0.
            data.clear_xml_data_count();
            Assert.True(data.read_xml_data_file(WriteTemp(Setpoints.Replace("Unit 1", "Unit 2"))));

            Assert.Equal(5, data.s32_program_count);
            Assert.Equal("Unit 2", data.XML_program_data[0]);
            Assert.Equal(2, data.s32_pnum_count);
            Assert.Equal(1, data.s32_snum_count);
            Assert.Equal(3, data.s32_mnum_count);
        }

        [Fact]
        public void Save_WritesWhatLoadReadsBack()
        {
            var data = new cf_XML_data();
            data.read_xml_data_file(WriteTemp(Setpoints));
            string saved = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");

            Assert.True(data.save_xml_file(saved));

            var again = new cf_XML_data();
            Assert.True(again.read_xml_data_file(saved));
            Assert.Equal(Pairs(data), Pairs(again));
            Assert.Equal(new[] { "120", "130" }, again.XML_pnumbers.Take(again.s32_pnum_count));
            Assert.Equal(new[] { "7" }, again.XML_snumbers.Take(again.s32_snum_count));
            Assert.Equal(new[] { "a", "b", "c" }, again.XML_mnumbers.Take(again.s32_mnum_count));
            var root = XDocument.Load(saved).Root;
            // The saved root is expected to keep the input's element order, with each Total
            // written before its numbered entries.
            Assert.Equal(new[] { "ProgramName", "Version", "PNumbers", "SNumbers", "MNumbers" }, root.Elements().Select(e => e.Name.LocalName));
            Assert.Equal(new[] { "TotalMNumbers", "M0", "M1", "M2" }, root.Element("MNumbers").Elements().Select(e => e.Name.LocalName));
        }

        [Fact]
        public void Save_NonNumericTotal_ReturnsFalse()
        {
            var data = new cf_XML_data();
            // Replacing 2 with "two" gives a total that cannot be read as a number. The read's
            // result is not checked, and the save is expected to reject that total.
            data.read_xml_data_file(WriteTemp(Setpoints.Replace(">2</TotalPNumbers>", ">two</TotalPNumbers>")));

            Assert.False(data.save_xml_file(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml")));
        }

        [Fact]
        public void CommLine_RemovesLineBreaksAppendsCrLfAndWraps()
        {
            var comm = new cf_comm_data();
            // The comm buffer and its index are static, so the test sets the index to 2999, which
            // it treats as the last slot. The second write wraps to slot 0 and leaves the index at
            // 1.
            cf_comm_data.s32_comm_data_current = 2999;

            // The test expects every \r and \n to be removed, giving "ab", and then CR LF to be
            // appended.
            comm.save_comm_data("a\r\nb\n");
            comm.save_comm_data("c");

            Assert.Equal("ab\r\n", cf_comm_data.asz_comm_data[2999]);
            Assert.Equal("c\r\n", cf_comm_data.asz_comm_data[0]);
            Assert.Equal(1, cf_comm_data.s32_comm_data_current);
        }
    }
}
