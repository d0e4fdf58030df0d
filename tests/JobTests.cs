/*
 * xUnit checks that drive the example scene only through Program's text commands and read back
 * either the returned report or objects found by name. Run reloads the scene and returns only the
 * last command's report, so later steps call Program.Execute directly to see each intermediate
 * report. Expected values are tied to the 0.02-second frame step set by Load: a wait of S seconds
 * runs S / 0.02 frames.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One class, so that the tests run one at a time: the stand-in's world is static.
public class JobTests
{
    /// <summary>
    /// Load hides the previous scene first, so each call starts from the main menu.
    /// </summary>
    private static string Run(params string[] commands)
    {
        Program.Load();
        string report = "";
        foreach (string command in commands)
        {
            report = Program.Execute(command);
        }
        return report;
    }

    private static string[] Shown()
    {
        // Earlier scenes' panels share these names but sit under a hidden canvas, so Find skips
        // them.
        return new[] { "MainPanel", "Task1Panel", "Task2Panel" }.Where(name => GameObject.Find(name) != null).ToArray();
    }

    [Fact]
    public void MenuShowsOnePanelAtATime()
    {
        Run("click Task1Button");
        Assert.Equal(new[] { "Task1Panel" }, Shown());
        Program.Execute("click Task1Back");
        Assert.Equal(new[] { "MainPanel" }, Shown());
        Program.Execute("click Task2Button");
        Assert.Equal(new[] { "Task2Panel" }, Shown());
    }

    [Fact]
    public void Task1WaitsForT1AndReportsThePathAtT2()
    {
        // wait 0.96 is 48 frames of 0.02 s, just short of T1 = 1, so the body is expected still at
        // the origin.
        string report = Run("click Task1Button", "type Task1T1 1", "type Task1T2 3", "type Task1T3 2",
            "type Task1A 2", "type Task1B 0", "click Task1Start", "wait 0.96");
        Assert.Contains("body (0.00, 0.00, 0.00)", report);

        // 150 more frames carry the run past T2 = 3; the path figure is read with a pattern that
        // accepts a dot or a comma.
        report = Program.Execute("wait 3");
        Assert.Contains("Симуляция завершена.", report);
        Assert.InRange(float.Parse(Regex.Match(report, @"Пройденный путь: ([\d.,]+)").Groups[1].Value), 13.9f, 14.3f);
        Assert.False(GameObject.Find("Task1Stop").GetComponent<Button>().interactable);
    }

    [Fact]
    public void Task1StopKeepsTheBodyWhereItIs()
    {
        // Stopped after 50 frames; another 50 must leave x unchanged.
        Run("click Task1Button", "type Task1T2 5", "click Task1Start", "wait 1");
        Assert.Contains("Симуляция остановлена.", Program.Execute("click Task1Stop"));
        float x = Program.body.position.x;
        Program.Execute("wait 1");
        Assert.Equal(x, Program.body.position.x);
    }

    [Fact]
    public void Task2ChecksItsInputAndReportsTheRun()
    {
        Assert.Contains("Ошибка ввода параметров!", Run("click Task2Button", "type Task2T1 1", "type Task2T2 1",
            "type Task2T3 1", "type Task2A 1", "type Task2B 1", "type Task2C 1", "type Task2D x", "click Task2Start"));
        // With D now a number, T1 equal to T2 is what refuses the start.
        Program.Execute("type Task2D 0");
        Assert.Contains("t2 должно быть больше t1!", Program.Execute("click Task2Start"));

        Program.Execute("type Task2T1 0");
        Program.Execute("type Task2T2 2");
        Program.Execute("click Task2Start");
        string report = Program.Execute("wait 3");
        Assert.Contains("Пройденный путь: 3.9", report);
        Assert.Contains("t3 = 1.00 с", report);
        Assert.Contains("(vₓ = 1.51, v_y = 1.00)", report);
        Assert.Contains("(aₓ = 2.00, a_y = 1.00)", report);
    }

    [Fact]
    public void Task2StopStopsTheRunAfterAnEndedOne()
    {
        // The first run ends within the 150 frames of wait 3; the second is stopped 50 frames in.
        Run("click Task2Button", "type Task2T1 0", "type Task2T2 2", "type Task2T3 1", "type Task2A 1", "type Task2B 0",
            "type Task2C 1", "type Task2D 0", "click Task2Start", "wait 3", "click Task2Start", "wait 1");
        Assert.Contains("Симуляция остановлена.", Program.Execute("click Task2Stop"));
        Vector3 stopped = Program.body.position;
        Program.Execute("wait 1");
        Assert.Equal(stopped, Program.body.position);
    }

    [Fact]
    public void EachTaskRunsAgainAfterBack()
    {
        // Back and the menu button reopen a panel whose controller has already started, so its
        // second run happens without a reload.
        Run("click Task1Button", "type Task1T2 1", "click Task1Start", "wait 2", "click Task1Back", "click Task1Button",
            "click Task1Start");
        Assert.Contains("Симуляция завершена.", Program.Execute("wait 2"));

        Run("click Task2Button", "type Task2T1 0", "type Task2T2 1", "type Task2T3 0", "type Task2A 0", "type Task2B 0",
            "type Task2C 0", "type Task2D 0", "click Task2Start", "wait 2", "click Task2Back", "click Task2Button",
            "click Task2Start");
        Assert.Contains("Симуляция завершена.", Program.Execute("wait 2"));
    }

    [Fact]
    public void CameraMovesTowardsTheBodyPlusOffset()
    {
        Run("click Task1Button", "type Task1T2 5", "click Task1Start", "wait 1");
        Vector3 before = Program.camera.position;
        // Five frames; the camera must gain at least 0.01 in x without passing the body, and keep
        // the y and z set in Load.
        Program.Execute("wait 0.1");
        Assert.InRange(Program.camera.position.x, before.x + 0.01f, Program.body.position.x);
        Assert.Equal(5f, Program.camera.position.y);
        Assert.Equal(-10f, Program.camera.position.z);
    }
}
