using System.IO;
using Xunit;

public class HostTests
{
    public static string Play(string scene, string input, out int code)
    {
        StringWriter output = new StringWriter();
        code = Program.Run(scene, new StringReader(input), output);
        return output.ToString();
    }

    [Fact]
    public void FirstBootGoesFromTheFirstSceneToTheAgreement()
    {
        Fresh.Start();
        int code;
        string shown = Play(Program.FirstScene, "wait 30\nshow\n", out code);
        Assert.Contains("scene: agreement", shown);
        Assert.Contains("AcceptButtonLabel: ACCEPT", shown);
        Assert.Equal(0, code);
    }
}
