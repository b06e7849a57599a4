/*
 * Keeps the most recent 3000 communication lines in a circular buffer. The buffer lives in static
 * fields, so every instance writes to the same buffer and position.
 */
using System;




using System.Windows.Forms;

using System.IO.Ports;
//--------------------------------------------------
namespace Centurion_Plus_Setpoint_Editor
{
//--------------------------------------------------
    class cf_comm_data
    {
        public static int s32_comm_data_max_size            = 3000;
        public static String[] asz_comm_data                = new String[s32_comm_data_max_size];
        public static int s32_comm_data_current             = 0;
        public static int s32_comm_data_last                = 0;

        public void save_comm_data(String s_comm_data_string)
        {
            // Removing embedded line breaks and appending one CRLF makes each stored entry exactly
            // one line.
            s_comm_data_string = s_comm_data_string.Replace("\n","");
            s_comm_data_string = s_comm_data_string.Replace("\r","");

            s_comm_data_string += "\r\n";
            asz_comm_data[s32_comm_data_current] = s_comm_data_string;

            // After index 2999 is written, the position wraps to 0, so the oldest entries are
            // overwritten.
            if (s32_comm_data_current < (s32_comm_data_max_size-1))
            {
                s32_comm_data_current += 1;
            }
            else
            {
                s32_comm_data_current = 0;
            }
        }
    }
//-----------------------------------------------------------------------------------
}
//-----------------------------------------------------------------------------------
