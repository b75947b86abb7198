using System;
using System.IO;
using System.Threading;

namespace VELMELIN.Particles.WebAPI.Services.Helpers
{
    /// <summary>
    /// Deletes files that other processes may still hold open, retrying for a bounded time.
    /// </summary>
    public sealed class DeletingHelper
    {
        /// <summary>
        /// Each file goes through the retrying delete first, so the recursive delete below meets
        /// fewer locked files; subdirectory files are not retried.
        /// </summary>
        public void DeleteDirectory(DirectoryInfo directory, int retry = 5)
        {
            foreach (FileInfo file in directory.GetFiles())
            {
                DeleteFile(file, retry);
            }

            directory.Delete(true);
        }

        public void DeleteFile(FileInfo file, int retry = 5)
        {
            // A named system-wide wait handle keyed on the file name serialises deletes of
            // same-named files across threads and processes. Named handles exist on Windows only;
            // elsewhere the handle is unnamed and serialises nothing.
            using (EventWaitHandle ewh = new EventWaitHandle(true, EventResetMode.AutoReset, OperatingSystem.IsWindows() ? file.Name : null))
            {
                try
                {
                    // The handle starts signalled and auto-resets, so only one waiter passes until
                    // Set is called.
                    ewh.WaitOne();

                    if (file.Exists)
                    {
                        // With the default of five retries, a file locked throughout is abandoned
                        // after about twenty-five seconds, without any error.
                        while (retry > 0)
                        {
                            try
                            {
                                if (IsFileLocked(file))
                                {
                                    Thread.Sleep(TimeSpan.FromSeconds(5));
                                    retry--;
                                    continue;
                                }
                                else
                                {
                                    file.Delete();
                                    return;
                                }
                            }
                            catch
                            {
                                // A failed delete also uses up one retry instead of escaping the
                                // loop.
                                retry--;
                            }
                        }
                    }
                }
                finally
                {
                    // Set runs even on failure, otherwise later deletes of this name would wait
                    // forever.
                    ewh.Set();
                }
            }
        }

        private bool IsFileLocked(FileInfo file)
        {
            FileStream? stream = null;

            try
            {
                // Opening with no sharing fails whenever any other handle is open, which is the
                // lock test.
                stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }
    }
}
