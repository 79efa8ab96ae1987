// Tests of the game-server stand-in (stubs/GameServer): scripted answers on the game port and over HTTP.
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

public class GameServerTests
{
    const string Script = @"{
      ""onConnect"": [ {""event"": ""HELLO"", ""data"": 1} ],
      ""on"": { ""ListCharacter"": [ {""event"": ""INTER_LIST_CHARACTER"", ""data"": [ {""mName"": ""Alice""} ]} ] },
      ""http"": {
        ""/server/getjson.php?func=getServerInfo"": {""zoneid"": ""1""},
        ""/server/getjson.php"": ""<info/>""
      }
    }";

    [Fact]
    public void GamePort_SendsOnConnectThenScriptedAnswer()
    {
        GameServer server = GameServer.Start(Script, 0, 0, null);
        try
        {
            using (TcpClient client = new TcpClient("127.0.0.1", server.Port))
            {
                StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8);
                StreamWriter writer = new StreamWriter(client.GetStream()) { NewLine = "\n", AutoFlush = true };
                Assert.Equal(@"{""event"":""HELLO"",""data"":1}", reader.ReadLine());
                writer.WriteLine(@"{""req"":""Unknown"",""args"":[]}");
                writer.WriteLine(@"{""req"":""ListCharacter"",""args"":[3]}");
                Assert.Equal(@"{""event"":""INTER_LIST_CHARACTER"",""data"":[{""mName"":""Alice""}]}", reader.ReadLine());
            }
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public async System.Threading.Tasks.Task Http_PicksAnswerByFormFieldThenPathElse404()
    {
        GameServer server = GameServer.Start(Script, 0, 0, null);
        try
        {
            using (HttpClient http = new HttpClient())
            {
                string url = "http://127.0.0.1:" + server.HttpPort;
                FormUrlEncodedContent form = new FormUrlEncodedContent(new Dictionary<string, string> { { "func", "getServerInfo" } });
                Assert.Equal(@"{""zoneid"":""1""}", await (await http.PostAsync(url + "/server/getjson.php", form)).Content.ReadAsStringAsync());
                Assert.Equal("<info/>", await http.GetStringAsync(url + "/server/getjson.php?func=getTopList"));
                Assert.Equal(404, (int)(await http.GetAsync(url + "/missing.txt")).StatusCode);
            }
        }
        finally
        {
            server.Stop();
        }
    }
}
