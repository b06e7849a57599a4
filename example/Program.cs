/*
 * Runs a command-line round trip over a setpoint file: Main reads the file named by the first
 * argument into one cf_XML_data object, prints its program name and value pairs and its P, S and M
 * lists, then has the same object write them to the file named by the second argument. The exit
 * code is 2 for a wrong argument count, 1 for a failed read or save and 0 on success.
 */
using System;
//--------------------------------------------------
namespace Centurion_Plus_Setpoint_Editor
{
//--------------------------------------------------
    /// <summary>
    /// Stands in for the editor's forms, which are not in this repository: loads a setpoint file,
    /// prints its values and saves them to another file.
    /// </summary>
    class Program
    {
        static int Main(String[] asz_args)
        {
            if (asz_args.Length != 2)
            {
                Console.WriteLine("usage: Example.exe <input.xml> <output.xml>");
                return 2;
            }

            cf_XML_data xml_data = new cf_XML_data();

            if (!xml_data.read_xml_data_file(asz_args[0]))
            {
                Console.WriteLine("Could not read " + asz_args[0]);
                return 1;
            }

            // The name and data arrays are indexed in parallel, and only the first
            // s32_program_count entries are printed.
            for (int s32_index = 0; s32_index < xml_data.s32_program_count; s32_index++)
            {
                Console.WriteLine(xml_data.XML_program_name[s32_index] + " = " + xml_data.XML_program_data[s32_index]);
            }

            print_list("P", xml_data.XML_pnumbers, xml_data.s32_pnum_count);
            print_list("S", xml_data.XML_snumbers, xml_data.s32_snum_count);
            print_list("M", xml_data.XML_mnumbers, xml_data.s32_mnum_count);

            // The save writes from the same object that the read above filled.
            if (!xml_data.save_xml_file(asz_args[1]))
            {
                Console.WriteLine("Could not save " + asz_args[1]);
                return 1;
            }
            Console.WriteLine("Saved to " + asz_args[1]);
            return 0;
        }

        /// <summary>
        /// Prints the first s32_count values, each labelled with the prefix and its index: prefix
        /// "P" with a count of 2 gives lines starting P0 and P1. The count, not the array's length,
        /// bounds the loop.
        /// </summary>
        static void print_list(String sz_prefix, String[] asz_values, int s32_count)
        {
            for (int s32_index = 0; s32_index < s32_count; s32_index++)
            {
                Console.WriteLine(sz_prefix + s32_index + " = " + asz_values[s32_index]);
            }
        }
    }
//-----------------------------------------------------------------------------------
}
//-----------------------------------------------------------------------------------
