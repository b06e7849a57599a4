/*
 * Loads an XML settings document into fixed-size parallel arrays and writes it back out.
 * read_xml_data_file walks the elements. The last container start tag it saw (Root, PNumbers,
 * SNumbers or MNumbers) sets s32_storage_type, and save_xml_data uses that to pick the array for
 * each following leaf value. save_xml_file writes the program name/value pairs up to
 * TotalPNumbers, then treats that pair and the next two as the counts of the P, S and M lists. The
 * counters only grow while reading, so clear_xml_data_count must run before a second read.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;
//--------------------------------------------------
namespace Centurion_Plus_Setpoint_Editor
{
//--------------------------------------------------
public class cf_XML_data
{
    /// <summary>
    /// Capacity of each number list; a 1001st entry of one kind throws an index error, which
    /// read_xml_data_file turns into false.
    /// </summary>
    private const int s32_array_size = 1000;

    public String[] XML_pnumbers = new String[s32_array_size];
    public String[] XML_snumbers = new String[s32_array_size];
    public String[] XML_mnumbers = new String[s32_array_size];
    
    /// <summary>
    /// Holds every program-level pair, including the three list totals, so a file with more than 20
    /// such elements fails to load.
    /// </summary>
    public String[] XML_program_name = new String[20];
    public String[] XML_program_data = new String[20];
    
    /// <summary>
    /// Each count is also the index where save_xml_data writes the next value of that kind.
    /// </summary>
    public int s32_program_count = 0;
    public int s32_pnum_count = 0;
    public int s32_snum_count = 0;
    public int s32_mnum_count = 0;
    
    private String sz_node_name;
    private String sz_data;
    /// <summary>
    /// Kept across loop iterations, so every leaf goes to the list of the most recent container
    /// until another container tag is met.
    /// </summary>
    private int s32_storage_type;

    /// <summary>
    /// Only the counts are reset; old array entries stay until a later read overwrites them.
    /// </summary>
    public void clear_xml_data_count()
    {
        s32_program_count = 0;
        s32_pnum_count = 0;
        s32_snum_count = 0;
        s32_mnum_count = 0;
    }

    public bool read_xml_data_file(String sz_file_name)
    {
        bool result = true;

        using (StreamReader rdr = new System.IO.StreamReader(sz_file_name, System.Text.Encoding.GetEncoding(28591)))
        {

            using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(rdr))
            {
                try
                {
                    //loop through everything until we hit to the end
                    while (!reader.EOF)
                    {
                        //check if we enter a new element ( <element> )
                        if (reader.IsStartElement())
                        {
                            //get the node name
                            sz_node_name = reader.Name;

                            // ReadStartElement steps inside the container so its children are seen
                            // by the next pass of the loop.
                            if(sz_node_name == "Root")
                            {
                                s32_storage_type = (int)STORAGE_TYPE.ST_PROGRAM;
                                reader.ReadStartElement();
                            }
                            else if(sz_node_name == "PNumbers")
                            {
                                s32_storage_type = (int)STORAGE_TYPE.ST_PNUM;
                                reader.ReadStartElement();

                            }
                            else if (sz_node_name == "SNumbers")
                            {
                                s32_storage_type = (int)STORAGE_TYPE.ST_SNUM;
                                reader.ReadStartElement();

                            }
                            else if (sz_node_name == "MNumbers")
                            {
                                s32_storage_type = (int)STORAGE_TYPE.ST_MNUM;
                                reader.ReadStartElement();

                            }
                            else
                            {
                                // Reads the element's text and moves past its end tag; an element
                                // with child elements throws here and the load returns false.
                                sz_data = reader.ReadElementString();

                                // totals are stored with the program values
                                if (sz_node_name.Contains("Numbers") && sz_node_name.Contains("Total"))
                                {
                                    save_xml_data(sz_node_name, sz_data, (int)STORAGE_TYPE.ST_PROGRAM);
                                }
                                else
                                {
                                    save_xml_data(sz_node_name, sz_data, s32_storage_type);
                                }

                            }
                        }
                        // End of Read
                        else if (!reader.EOF)
                        {
                            // Consumes the end tags of the container elements, which
                            // IsStartElement does not move past.
                            reader.ReadEndElement();
                        }
                    }


                    
                }
                catch
                {
                    // Values stored before the error stay in the arrays and counts.
                    result = false;
                }

            }

        }
        
        return result;
    }

    private void save_xml_data(string sz_node_value, string sz_data_value, int s32_type)
    {
        // ST_PROGRAM and unknown types both leave the switch and fall through to the program pair
        // storage below.
        switch (s32_type)
        {
            case (int)STORAGE_TYPE.ST_PROGRAM:
                break;

            case (int)STORAGE_TYPE.ST_PNUM:
                
                XML_pnumbers[s32_pnum_count] = sz_data_value;
                s32_pnum_count++;
                return;

            case (int)STORAGE_TYPE.ST_SNUM:

                XML_snumbers[s32_snum_count] = sz_data_value;
                s32_snum_count++;
                return;

            case (int)STORAGE_TYPE.ST_MNUM:

                XML_mnumbers[s32_mnum_count] = sz_data_value;
                s32_mnum_count++;
                return;
            default:
                break;
        }

        // For example, with two program pairs already stored, the next pair goes to index 2 and
        // the count becomes 3.
        XML_program_name[s32_program_count] = sz_node_value;
        XML_program_data[s32_program_count] = sz_data_value;
        s32_program_count++;
    }

    /// <summary>
    /// Returns false if writing throws; what was written before the failure stays in the file.
    /// </summary>
    public bool save_xml_file(String sz_file_name)
    {
        bool result = true;

        XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
        settings.Indent = true;
        // The output has no XML declaration and matches the layout read_xml_data_file expects.
        settings.OmitXmlDeclaration = true;

        using (XmlWriter writer = XmlWriter.Create(sz_file_name, settings))
        {
            int s32_index = 0;

            int s32_index_max = 0;

            try
            {
                //Build the root element

                writer.Flush();

                writer.WriteStartElement("Root");

                // Program pairs are read from index 0 in the order they were loaded.
                String sz_value = XML_program_name[s32_index];

                // Program pairs are written in stored order up to the first TotalPNumbers; if that
                // name is missing, the save fails.
                while (sz_value != "TotalPNumbers")
                {
                    // Both array accesses use the same index, because the post-increment only
                    // takes effect after the data element is read.
                    writer.WriteElementString(XML_program_name[s32_index], XML_program_data[s32_index++]);

                    sz_value = XML_program_name[s32_index];
                }

                // If TotalPNumbers holds "3", the loop below writes P0, P1 and P2; text that is
                // not a number throws and the save returns false.
                s32_index_max = Convert.ToInt32(XML_program_data[s32_index]);

                writer.WriteStartElement("PNumbers");
                writer.WriteElementString("TotalPNumbers",XML_program_data[s32_index++]);
                for (int i = 0; i < s32_index_max; i++)
                {
                    writer.WriteElementString("P" + i, XML_pnumbers[i]);
                }
                writer.WriteEndElement();

                // This assumes the pair right after TotalPNumbers is the S total, which holds when
                // the arrays were filled from a file with that layout.
                s32_index_max = Convert.ToInt32(XML_program_data[s32_index]);

                writer.WriteStartElement("SNumbers");
                writer.WriteElementString("TotalSNumbers", XML_program_data[s32_index++]);
                for (int i = 0; i < s32_index_max; i++)
                {
                    writer.WriteElementString("S" + i, XML_snumbers[i]);
                }
                writer.WriteEndElement();

                s32_index_max = Convert.ToInt32(XML_program_data[s32_index]);

                writer.WriteStartElement("MNumbers");
                writer.WriteElementString("TotalMNumbers", XML_program_data[s32_index++]);
                for (int i = 0; i < s32_index_max; i++)
                {
                    writer.WriteElementString("M" + i, XML_mnumbers[i]);
                }
                writer.WriteEndElement();

                // Closes Root, which was left open while the three list elements were written.
                writer.WriteEndElement();

            }
            catch
            {
                result = false;
            }
        }

        return result;
    }
    
}
//-----------------------------------------------------------------------------------
}
//-----------------------------------------------------------------------------------
