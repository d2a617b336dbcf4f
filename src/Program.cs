/*
 * Entry point: runs one formLupe window on an STA thread until it closes.
 */
using System;
using System.Windows.Forms;

namespace formLupeSpace
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new formLupe());
        }
    }
}
