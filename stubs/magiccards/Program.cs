// Stand-in for the magiccards.info site, which can't be had here: a small HTTP server that builds
// the card search's result list and each card's page from the cards in cards.tsv. It answers
// requests sent to it as to a proxy (the whole URL in the request line) and directly.
// Usage: magiccards PORT
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

// One card a line: 0 set, 1 number, 2 name, 3 cost, 4 type, 5 rarity, 6 artist, 7 set name,
// 8 rules text, 9 rulings (split by |), 10 formats (status:format, split by |).
string[][] cards = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "cards.tsv")).Skip(1)
    .Select(line => line.Split('\t')).ToArray();

TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
listener.Start();
Console.WriteLine("magiccards.info stand-in listening on port " + args[0]);
while (true)
{
    TcpClient client = listener.AcceptTcpClient();
    _ = Task.Run(() => Serve(client));
}

void Serve(TcpClient client)
{
    using (client)
    using (NetworkStream stream = client.GetStream())
    {
        StreamReader reader = new StreamReader(stream);
        string requestLine = reader.ReadLine();
        while (!string.IsNullOrEmpty(reader.ReadLine()))
        {
        }
        if (requestLine == null)
        {
            return;
        }
        Uri url = new Uri(new Uri("http://magiccards.info"), requestLine.Split(' ')[1]);
        string[] path = url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries);

        if (url.AbsolutePath == "/query")
        {
            string name = Query(url, "q").Replace("l:en", "").Trim();
            string[][] found = cards.Where(c => c[2].Contains(name, StringComparison.OrdinalIgnoreCase)).ToArray();
            // The site answers a search with one match with that card's own page.
            Answer(stream, "200 OK", "text/html; charset=utf-8", Encoding.UTF8.GetBytes(found.Length == 1 ? CardPage(found[0]) : ResultList(found)));
        }
        else if (path.Length == 3 && path[1] == "en")
        {
            string[] card = cards.FirstOrDefault(c => c[0] == path[0] && c[1] + ".html" == path[2]);
            if (card == null)
            {
                Answer(stream, "404 Not Found", "text/plain", Encoding.UTF8.GetBytes("No such card."));
            }
            else
            {
                Answer(stream, "200 OK", "text/html; charset=utf-8", Encoding.UTF8.GetBytes(CardPage(card)));
            }
        }
        else if (path.Length > 0 && path[0] == "scans")
        {
            // A blank 1x1 GIF in place of the card's scan.
            Answer(stream, "200 OK", "image/gif", Convert.FromBase64String("R0lGODlhAQABAIAAAP///wAAACwAAAAAAQABAAACAkQBADs="));
        }
        else
        {
            Answer(stream, "404 Not Found", "text/plain", Encoding.UTF8.GetBytes("Not found."));
        }
    }
}

// A value of the URL's query, with + as a space and its escapes decoded.
string Query(Uri url, string key)
{
    foreach (string pair in url.Query.TrimStart('?').Split('&'))
    {
        string[] parts = pair.Split('=', 2);
        if (parts[0] == key && parts.Length == 2)
        {
            return Uri.UnescapeDataString(parts[1].Replace('+', ' '));
        }
    }
    return "";
}

string Link(string[] card)
{
    return "<a href=\"/" + card[0] + "/en/" + card[1] + ".html\">" + card[2] + "</a>";
}

// The list of found cards: a header row, then a row a card, its class odd and even in turn.
string ResultList(string[][] found)
{
    StringBuilder html = new StringBuilder("<html><body><table cellpadding=\"3\">"
        + "<tr><th>Card name</th><th>Cost</th><th>Type</th><th>Rarity</th><th>Artist</th><th>Edition</th></tr>\n");
    for (int i = 0; i < found.Length; i++)
    {
        string[] c = found[i];
        html.Append("<tr class=\"" + (i % 2 == 0 ? "odd" : "even") + "\"><td>" + Link(c) + "</td><td>" + c[3] + "</td><td>" + c[4]
            + "</td><td>" + c[5] + "</td><td>" + c[6] + "</td><td>" + c[7] + "</td></tr>\n");
    }
    return html.Append("</table></body></html>").ToString();
}

// The card's page: its panel is a row whose first cell holds the scan and whose second holds the
// name, the type and cost, the rules text, then its formats and rulings.
string CardPage(string[] c)
{
    StringBuilder html = new StringBuilder("<html><body><table><tr><td><img src=\"/scans/en/" + c[0] + "/" + c[1] + ".jpg\"></td>\n<td>"
        + Link(c) + "\n<p>" + c[4] + ",<br>\n" + c[3] + "</p>\n<p class=\"ctext\">" + c[8] + "</p>\n<ul>");
    foreach (string format in c[10].Split('|', StringSplitOptions.RemoveEmptyEntries))
    {
        string[] parts = format.Split(':', 2);
        html.Append("<li class=\"" + parts[0] + "\">" + char.ToUpper(parts[0][0]) + parts[0].Substring(1) + " in " + parts[1] + "</li>");
    }
    foreach (string ruling in c[9].Split('|', StringSplitOptions.RemoveEmptyEntries))
    {
        html.Append("<li>" + ruling + "</li>");
    }
    return html.Append("</ul></td></tr></table></body></html>").ToString();
}

void Answer(Stream stream, string status, string contentType, byte[] body)
{
    stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + contentType + "\r\nContent-Length: "
        + body.Length + "\r\nConnection: close\r\n\r\n"));
    stream.Write(body);
}
