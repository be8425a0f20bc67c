/*
 * Manages the text log files kept in a folder under the application base directory. Each file is
 * named after the moment it was written, so file names sort in time order. GetDirFullName picks
 * the folder from the application settings. AddFile writes a set of lines to a new file named by
 * BuildFileName. GetFiles finds the existing files with a search pattern shaped like those names,
 * and LogFile wraps one found path for display and sorting.
 */
using System;
using System.Collections.Generic;
using QUANOVAN.Soldario.Util.ComponentModel;
using System.ComponentModel;
using System.IO;

namespace TmCommander.Model
{
    public class LogFile
    {
        private readonly String mFileName;
        private readonly String mFileFullName;

        /// <summary>
        /// Занимается автогенерацией классов сравнения по любым полям, согласно SortFlyweight
        /// </summary>
        internal static IComparer<LogFile> GetComparer(PropertyDescriptor pProp, ListSortDirection pDirection)
        {
            return new PropComparer<LogFile>(pProp, pDirection);
        }

        /// <summary>
        /// Вычисляет директорию, куда производятся запись файлов-логов
        /// </summary>
        public static String GetDirFullName()
        {
            // Both choices are subfolders of the application base directory, so logs written with
            // the IsDummy setting on go to a different folder from the normal ones.
            if (AppShell.Instance.AppSettings.IsDummy)
            {
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LogDummy");
            }
            else
            {
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            }
        }

        /// <summary>
        /// Формирует имя файла-лога на указанное время (без пути - только само имя)
        /// </summary>
        public static String BuildFileName(DateTime pTime)
        {
            // Braces are doubled to print literal braces around the time part. A time of 9:05:03
            // therefore ends the name with "_{09.05.03}.txt". The four-digit year and two-digit
            // month and day come before the underscore.
            return String.Format("{0:0000}-{1:00}-{2:00}_{{{3:00}.{4:00}.{5:00}}}.txt",
                pTime.Year, pTime.Month, pTime.Day,
                pTime.Hour, pTime.Minute, pTime.Second);
        }

        /// <summary>
        /// Обращается к файловой системе и получает все файлы, соответствующие
        /// формату
        /// </summary>
        public static String[] GetFiles()
        {
            String dir = GetDirFullName();

            if (Directory.Exists(dir))
            {
                // The pattern mirrors BuildFileName, with one "?" for each fixed digit. The
                // trailing "*" also admits names with extra text before ".txt". Only the top
                // folder is searched.
                String[] arr = Directory.GetFiles(dir,
                    "????-??-??_{??.??.??}*.txt",
                    SearchOption.TopDirectoryOnly);

                // An empty folder and a missing folder both give null rather than an empty array,
                // so callers must check for null.
                if (arr.Length > 0) return arr;
            }

            return null;
        }

        public static void AddFile(IList<String> pLines)
        {
            String dir = GetDirFullName();
            // Creates the folder on first use. It does nothing if the folder already exists.
            Directory.CreateDirectory(dir);

            // The name has one-second resolution. File.CreateText truncates any existing file of
            // that name before writing.
            String fullname = dir + @"\" + BuildFileName(DateTime.Now);

            using (StreamWriter sw = File.CreateText(fullname))
            {
                foreach (String s in pLines)
                {
                    sw.WriteLine(s);
                }

                sw.Close();
            }


        }


        public LogFile(String pFileFullName)
        {
            mFileFullName = pFileFullName;

            // FileInfo only splits the path here, so the file need not exist. Name is the last
            // path segment, with no directory.
            FileInfo fi = new FileInfo(pFileFullName);
            mFileName = fi.Name;


        }

        public String FileName { get { return mFileName; } }
        public String FileFullName { get { return mFileFullName; } }
    }
}
