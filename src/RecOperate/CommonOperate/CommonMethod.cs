/*
 * Lets static code write an error text to the shared exception log.
 */
using System;

namespace ThirdServiceLib.RecOperate.CommonOperate
{
    public class CommonMethod
    {
        public static void WriteExLog(String Error)
        {
            Common.ExLog.ExceptionLog(Error.ToString());
        }
    }
}
