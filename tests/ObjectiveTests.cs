/*
 * Checks the level objectives: landing on the pad, the elevator, lifter and exit objectives, and
 * the lone-survivor count with its hidden pass. Each fact builds a level and moves the player by
 * key input or by setting its position. It then advances time with Engine and reads the game
 * manager's controls, wrecked and UI state.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ObjectiveTests : World
{
    [Fact]
    public void LandingOnTheObjectiveHandsOnAndLandingTiltedWrecks()
    {
        GameManager gm = Level();
        GameObject objective = GameObject.Find("Objective");
        // The radar's private objective field points at the level's Objective object.
        Assert.Same(objective, Get<GameObject>(gm.radarObj.GetComponent<Radar>(), "objective"));
        // Holding "s" for four seconds, then waiting 7.6, brings the player to rest on the pad at
        // y 30. The sound plays and controls stay off until, 1.1 s later, the objective is removed
        // and controls return.
        Engine.Run(4, "s");
        Engine.Run(7.6f);
        Assert.Equal(30, gm.playerObj.transform.position.y, 2);
        Assert.True(objective.GetComponent<AudioSource>().isPlaying);
        Assert.False(gm.controlsActive);
        Engine.Run(1.1f);
        Assert.Null(GameObject.Find("Objective"));
        Assert.True(gm.controlsActive);
        Assert.False(gm.wrecked);

        Restart();
        gm = Level();
        // Touching the pad while turned 90 degrees wrecks the lander and leaves the objective in
        // place.
        gm.playerObj.transform.rotation = Quaternion.Euler(0, 0, 90);
        gm.playerObj.transform.position = new Vector3(0, 30.5f, 0);
        Engine.Run(1);
        Assert.True(gm.wrecked);
        Assert.NotNull(GameObject.Find("Objective"));
    }

    [Fact]
    public void ElevatorLifterAndExitObjectivesTrigger()
    {
        GameManager gm = Level();
        ElevatorController elevator = Add<ElevatorController>("Elevator");
        elevator.speed = 2;
        elevator.elevatorObj = Part(elevator.gameObject, "Car");
        ObjectiveElevator toElevator = Obj("ElevatorObjective", null, true, 0, 5).AddComponent<ObjectiveElevator>();
        toElevator.elevatorControllerObj = elevator.gameObject;
        toElevator.direction = "up";
        toElevator.nextObj = Obj("AfterElevator", null, false);
        Engine.Frame();
        // On its first frame the objective starts the elevator in its direction, with "up" meaning
        // -speed.
        Assert.Equal(-2, elevator.speedDest);
        Engine.Run(1.1f);
        Assert.True(toElevator.nextObj.activeSelf);
        Assert.Null(GameObject.Find("ElevatorObjective"));

        ObjectiveLifter lifter = Obj("LifterObjective", null, true, 0, 5).AddComponent<AudioSource>().gameObject.AddComponent<ObjectiveLifter>();
        lifter.nextObj = Obj("AfterLifter", null, false);
        Engine.Run(1.2f);
        Assert.True(lifter.nextObj.activeSelf);

        Obj("Exit", null, true, 0, 50).AddComponent<ObjectiveExit>();
        Engine.Frame();
        Assert.True(gm.controlsActive);
        // Moving the player onto the exit at y 50 ends the level: controls off, UI hidden and the
        // game complete screen shown.
        gm.playerObj.transform.position = new Vector3(0, 51, 0);
        Engine.Frame();
        Assert.False(gm.controlsActive);
        Assert.False(gm.uiManagerObj.activeSelf);
        Assert.True(gm.gameCompleteObj.activeSelf);
    }

    [Fact]
    public void FindingTheLoneSurvivorCountsItAndPassesTheHiddenMark()
    {
        Build("LvlE010");
        GameObject second = Obj("LoneSurvivor2", null, true, 0, 25);
        // A second object tagged LoneSurvivor makes the count out of 2. With disableControls
        // false, controls stay on after a find, and collected is set only at 2/2.
        second.tag = "LoneSurvivor";
        ObjectiveHidden hidden = second.AddComponent<ObjectiveHidden>();
        hidden.disableControls = false;
        hidden.nextObj = Obj("SecondSurvivorFound", null, false);
        Engine.Frame();
        Engine.Run(1.6f);
        GameManager gm = Manager;
        Engine.Run(2.5f, "s");
        Assert.Equal("1/2", gm.loneSurvivorTextObj.GetComponent<Text>().text);
        Assert.False(gm.loneSurvivorCollected);
        Assert.True(gm.controlsActive);
        Engine.Run(1.1f, "s");
        Assert.Equal("2/2", gm.loneSurvivorTextObj.GetComponent<Text>().text);
        Assert.True(gm.loneSurvivorCollected);
        Assert.NotNull(GameObject.Find("SurvivorFound"));
        Assert.Null(GameObject.Find("LoneSurvivor"));
        // With both survivors found, showing the game complete screen makes HiddenPass appear
        // within two seconds.
        gm.gameCompleteObj.SetActive(true);
        Engine.Run(2);
        Assert.NotNull(GameObject.Find("HiddenPass"));
    }
}
