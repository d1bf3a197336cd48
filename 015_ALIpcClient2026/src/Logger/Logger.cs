/*
 * Appends JSON log entries to one file per process run and keeps the file a valid JSON array. The
 * first Log call builds the path under the user's ApplicationData folder with date and time
 * subfolders, creates the folder, and seeds the file with "[]". Later entries are spliced in just
 * before the closing bracket. One lock guards both the one-time setup and each write. Write
 * failures make Log return false, while errors during setup are not caught.
 */
using System;
using System.IO;
using Newtonsoft.Json;

namespace ALIpcClient_2026.Logger
{
  static class Logger
  {
    private static readonly object _lock = new object();
    private static bool isInitialized = false;
    private static String filePath = "";

    public static void RefreshLogFile(String filepath)
    {
      try
      {
        lock (_lock)
        {
          // Replaces the file contents with an empty JSON array, and any IO error is swallowed.
          File.WriteAllText(filepath, "[]");
        }
      }
      catch (Exception e)
      {
        //do nothing
      }
    }

    private static bool Log(String content, object details = null)
    {
      lock (_lock)
      {
      if (!isInitialized)
      {
        // The path is fixed on first use, so every entry of the run goes to the same file even
        // after the date changes.
        filePath = System.IO.Path.Combine(
          Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
          "GalvaRix",
          "JaldaRaXP" + Constants.CURRENT_YEAR_OF_PROGRAM,
          "SDK",
          DateTime.Now.ToString("yyyy.MM.dd"),
          DateTime.Now.ToString("HH-mm-ss"),
          "ipc_client.log");

        String directory = Directory.GetParent(filePath).ToString();
        if (!Directory.Exists(Directory.GetParent(filePath).ToString()))
        {
          Directory.CreateDirectory(directory);
        }
        if (!File.Exists(filePath)) {
          RefreshLogFile(filePath);
        }

        isInitialized = true;
      }
      }
      try
      {
        var logEntry = new
        {
          time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
          data = content,
          details = details
        };
        var logLine = JsonConvert.SerializeObject(logEntry, Formatting.Indented);
        lock (_lock)
        {
          using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite))
          {
            // A length over 2 means the file holds more than "[]". The write seeks back one byte
            // onto the final ']' and overwrites it with a comma, the entry and a new ']'. This
            // relies on the file ending exactly in ']'.
            if (fs.Length > 2)
            {
              fs.Seek(-1, SeekOrigin.End); // move before last ']'
              using (StreamWriter sw = new StreamWriter(fs))
              {
                sw.Write(",");
                sw.WriteLine(logLine);
                sw.Write("]");
              }
            }
            else
            {
              using (StreamWriter sw = new StreamWriter(fs))
              {
                // For "[]" or an empty file, the whole content becomes "[entry]".
                fs.SetLength(0); // clear file
                sw.Write("[");
                sw.WriteLine(logLine);
                sw.Write("]");
              }
            }
          }
        }
        }
      catch (Exception e)
      {
        return false;
      }
      return true;
    }
    public static bool LogCommand(Command command)
    {
      // A null command writes nothing and returns false.
      if (command == null) return false;
      // Logs the command object itself along with the string form of toStream(), which is null
      // when toStream returns null.
      var logContent = new
      {
        string_command = command,
        streamed_command = command.toStream()?.ToString(),

      };
      return Log("Command executed", logContent);
    }

    public static bool LogIncomingCommand(Command command)
    {
      if (command == null) return false;
      var logContent = new
      {
        string_command = command,
        streamed_command = command.toStream()?.ToString(),

      };
      // Same payload as LogCommand, but under the "Command incoming" message.
      return Log("Command incoming", logContent);
    }
  }
}
