// STAND-IN for the vendor's update and ad server, which these machines cannot reach. A small HTTP
// server on 127.0.0.1 that serves one folder the way the program's Update dialog and ad panel
// read it:
//   /update1.1/list.aspx       the file table (Path with backslashes, base64 MD5), as a DataTable
//                              with its schema, computed from the folder on each request
//   /update1.1/files/<path>    the file itself
//   /ad.aspx                   a plain page
// Start: mono UpdateServer.exe <folder> <port>
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;

public class UpdateServer
{
    private readonly string folder;
    private readonly HttpListener listener = new HttpListener();

    public UpdateServer(string folder, int port)
    {
        this.folder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
    }

    public static void Main(string[] args)
    {
        if (args.Length != 2)
        {
            Console.WriteLine("usage: UpdateServer.exe <folder> <port>");
            return;
        }
        UpdateServer server = new UpdateServer(args[0], int.Parse(args[1]));
        server.Start();
        Console.WriteLine("serving {0} on http://127.0.0.1:{1}/", args[0], args[1]);
        System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
    }

    public void Start()
    {
        listener.Start();
        listener.BeginGetContext(OnRequest, null);
    }

    public void Stop()
    {
        listener.Close();
    }

    private void OnRequest(IAsyncResult ar)
    {
        HttpListenerContext context;
        try
        {
            context = listener.EndGetContext(ar);
            listener.BeginGetContext(OnRequest, null);
        }
        catch (ObjectDisposedException) { return; }
        catch (HttpListenerException) { return; }
        try
        {
            Answer(context);
        }
        catch (Exception e)
        {
            Send(context.Response, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
        }
    }

    private void Answer(HttpListenerContext context)
    {
        string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath);
        if (path.Equals("/update1.1/list.aspx", StringComparison.OrdinalIgnoreCase))
        {
            Send(context.Response, 200, "text/xml", Encoding.UTF8.GetBytes(List()));
        }
        else if (path.StartsWith("/update1.1/files/", StringComparison.OrdinalIgnoreCase))
        {
            string file = Path.GetFullPath(Path.Combine(folder, path.Substring("/update1.1/files/".Length).Replace('/', Path.DirectorySeparatorChar)));
            if (file.StartsWith(folder) && File.Exists(file))
                Send(context.Response, 200, "application/octet-stream", File.ReadAllBytes(file));
            else
                Send(context.Response, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
        }
        else if (path.Equals("/ad.aspx", StringComparison.OrdinalIgnoreCase))
        {
            Send(context.Response, 200, "text/html", Encoding.UTF8.GetBytes("<html><body><p>Advertisement (" + WebUtility.HtmlEncode(context.Request.Url.Query) + ")</p></body></html>"));
        }
        else
        {
            Send(context.Response, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
        }
    }

    /// <summary>
    /// The file table of the folder: relative path with backslashes, base64 MD5 of the file.
    /// </summary>
    public string List()
    {
        DataTable dt = new DataTable("filemd5");
        dt.Columns.Add("Path", typeof(string));
        dt.Columns.Add("Md5", typeof(string));
        foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
        {
            using (MD5 md5 = MD5.Create())
            using (Stream s = File.OpenRead(file))
                dt.Rows.Add(file.Substring(folder.Length).Replace(Path.DirectorySeparatorChar, '\\'), Convert.ToBase64String(md5.ComputeHash(s)));
        }
        StringWriter sw = new StringWriter();
        dt.WriteXml(sw, XmlWriteMode.WriteSchema);
        return sw.ToString();
    }

    private static void Send(HttpListenerResponse response, int status, string type, byte[] body)
    {
        response.StatusCode = status;
        response.ContentType = type;
        response.ContentLength64 = body.Length;
        response.OutputStream.Write(body, 0, body.Length);
        response.Close();
    }
}
