// Stand-in for SendMail.exe, the outside program that sends the circular e-mail jobs PellaRen
// writes. It takes the path of one job file (.cir), reads its @BOM_ ... @EOM_ block and, in place
// of sending, writes the message as an .eml file into the outbox folder: the one named by the
// environment variable SENDMAIL_OUTBOX, else "outbox" beside this program. The recipients of
// @CCN_ are blind copies and stand in the Bcc header; @OGGE is the subject and @FILE the
// attachment. Exit codes: 0 written, 1 no job file, 2 malformed job, 3 missing attachment.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal static class SendMail
{
    private static int Main(string[] args)
    {
        if (args.Length != 1 || !File.Exists(args[0]))
        {
            Console.Error.WriteLine("Uso: SendMail <file .cir esistente>");
            return 1;
        }

        var fields = new Dictionary<string, string>();
        bool begun = false, ended = false;
        foreach (string line in File.ReadAllLines(args[0]))
        {
            string text = line.Trim();
            if (text == "@BOM_") { begun = true; continue; }
            if (!begun || text.Length == 0) continue;
            if (text == "@EOM_") { ended = true; break; }
            int equal = text.IndexOf('=');
            if (!text.StartsWith("@") || equal < 0) return Malformed(args[0], text);
            fields[text.Substring(0, equal)] = text.Substring(equal + 1).Trim();
        }

        string value;
        var recipients = new List<string>();
        foreach (string address in (fields.TryGetValue("@CCN_", out value) ? value : string.Empty).Split(';'))
        {
            if (address.Trim().Length > 0) recipients.Add(address.Trim());
        }
        if (!ended || recipients.Count == 0) return Malformed(args[0], ended ? "nessun destinatario" : "@EOM_ mancante");

        string attachment = fields.TryGetValue("@FILE", out value) ? value : string.Empty;
        if (attachment.Length > 0 && !File.Exists(attachment))
        {
            Console.Error.WriteLine("Allegato non trovato: " + attachment);
            return 3;
        }

        string outbox = Environment.GetEnvironmentVariable("SENDMAIL_OUTBOX");
        if (string.IsNullOrEmpty(outbox)) outbox = Path.Combine(Path.GetDirectoryName(Unix(typeof(SendMail).Assembly.Location)), "outbox");
        Directory.CreateDirectory(outbox);
        string name = Path.GetFileNameWithoutExtension(Unix(args[0]));
        File.WriteAllText(Path.Combine(outbox, name + ".eml"), Message(recipients, fields.TryGetValue("@OGGE", out value) ? value : string.Empty, attachment), new UTF8Encoding(false));
        return 0;
    }

    /// <summary>
    /// PellaRen names files with Windows separators; under Mono they are turned into the system's.
    /// </summary>
    private static string Unix(string path)
    {
        return path.Replace('\\', Path.DirectorySeparatorChar);
    }

    private static int Malformed(string job, string reason)
    {
        Console.Error.WriteLine(string.Format("Job non valido ({0}): {1}", job, reason));
        return 2;
    }

    private static string Message(List<string> recipients, string subject, string attachment)
    {
        const string boundary = "=_SendMail_part";
        var eml = new StringBuilder();
        eml.Append("Date: ").Append(DateTime.Now.ToString("ddd, dd MMM yyyy HH:mm:ss zz00", System.Globalization.CultureInfo.InvariantCulture)).Append("\r\n");
        eml.Append("Bcc: ").Append(string.Join(",\r\n ", recipients.ToArray())).Append("\r\n");
        eml.Append("Subject: ").Append(subject).Append("\r\n");
        eml.Append("MIME-Version: 1.0\r\n");
        eml.Append("Content-Type: multipart/mixed; boundary=\"").Append(boundary).Append("\"\r\n\r\n");
        eml.Append("--").Append(boundary).Append("\r\nContent-Type: text/plain; charset=utf-8\r\n\r\n\r\n");
        if (attachment.Length > 0)
        {
            string file = Path.GetFileName(Unix(attachment));
            eml.Append("--").Append(boundary).Append("\r\n");
            eml.Append("Content-Type: application/octet-stream; name=\"").Append(file).Append("\"\r\n");
            eml.Append("Content-Transfer-Encoding: base64\r\n");
            eml.Append("Content-Disposition: attachment; filename=\"").Append(file).Append("\"\r\n\r\n");
            eml.Append(Convert.ToBase64String(File.ReadAllBytes(attachment), Base64FormattingOptions.InsertLineBreaks)).Append("\r\n");
        }
        eml.Append("--").Append(boundary).Append("--\r\n");
        return eml.ToString();
    }
}
