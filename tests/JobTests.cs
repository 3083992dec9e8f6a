/*
 * Starts the built example as its own dotnet process for each case and writes the commands with
 * every '|' turned into a newline. It then closes input so the example's read loop ends and all
 * its output can be read. The expected string is split on '|' into regexes, each searched from
 * where the previous match ended, so they must occur in that order; a part containing \n ties an
 * echoed command or status line to the line after it.
 */
using System.Diagnostics;
using System.Text.RegularExpressions;
using Xunit;

// Each case runs the example as a player does, on a fresh scene: the commands typed, then patterns it must print, in order.
public class JobTests
{
    /// <summary>
    /// In the first case, the status line after create must show the Lobby scene with one player
    /// and a locked cursor, followed by a player line, and later a row reading Alpha 1.
    /// </summary>
    [Theory]
    [InlineData("name Alpha|create|find", @"scene=Lobby lobbies=\[] players=1 address=localhost server=True client=True cursor=Locked\nplayer|lobbies=\[Alpha 1]")]
    [InlineData("name Friday night prop hunt for all who hide|create|name Exactly thirty characters long|create|find|find", @"2 lobbies founded!|2 lobbies founded!\nscene=Lobby lobbies=\[Friday night prop hunt for\.\.\. 1; Exactly thirty characters long 1] players")]
    [InlineData("name Alpha|create|find|join 0|find", @"> join 0\n.* address=[0-9a-f]{32} server=True client=True|lobbies=\[Alpha 2]")]
    [InlineData("leave|name Alpha|create|leave|find", @"> leave\nscene=|> leave\nServidor Terminado\n.* server=False client=False cursor=None|0 lobbies founded!")]
    [InlineData("name A|create|start", @"> start\nscene=Game")]
    [InlineData("walk 0 1|name A|create|walk 0 1|look 300 0|walk 1 0|walk 0 0", @"cursor=None\n> name|velocity=\(0.00, -9.81, 26.10\)|velocity=\(0.00, -9.81, -26.10\)|> walk 0 0|velocity=\(0.00, -9.81, 0.00\)")]
    [InlineData("name A|create|land|land|lift|jump|lift|land", @"> lift|grounded=True|> jump|grounded=False|grounded=True")]
    [InlineData("name A|create|look 0 200|look 0 -300|look 150 0|click|look 100 0|rotate|wait 49", "pitch=320.00|yaw=45.00 pitch=25.00 view=45.00|yaw=45.00 pitch=25.00 view=75.00|yaw=95.00 pitch=25.00 view=75.00")]
    [InlineData("name A|create|look 600 0", @"camera=1.40|> look|camera=4.00")]
    [InlineData("name A|create|click|look 600 0|click|look -450 0|click|look -300 0|click", @"> click|object=False|> click|object=False|> click|height=0.80 object=True collider=\(0.80, 1.20, 0.80\) centre=\(0.00, 0.60, 0.00\) text=\(0.80, 1.20, 0.80\) look=BarrelLook|> click|height=0.50 object=True collider=\(1.00, 1.00, 1.00\) centre=\(0.00, 0.50, 0.00\) text=\(1.00, 1.00, 1.00\) look=CrateLook")]
    public void Job(string commands, string expected)
    {
        var start = new ProcessStartInfo("dotnet", typeof(MenuController).Assembly.Location) { RedirectStandardInput = true, RedirectStandardOutput = true };
        using Process p = Process.Start(start);
        p.StandardInput.Write(commands.Replace('|', '\n') + "\n");
        p.StandardInput.Close();
        string output = p.StandardOutput.ReadToEnd();
        // Match.Empty has index 0 and length 0, so the first part is searched from the start of
        // the output.
        Match m = Match.Empty;
        foreach (string part in expected.Split('|'))
            Assert.True((m = new Regex(part).Match(output, m.Index + m.Length)).Success, $"no \"{part}\" in order in:\n{output}");
    }
}
