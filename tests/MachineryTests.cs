/*
 * Exercises the level machinery: breakable parts, doors, the elevator, the launcher, survivor
 * lines, the swarm, animation events, and the physics, angle and console helpers. Most facts build
 * objects with the World helpers and run start-up with one Engine.Frame. They then send Unity
 * messages or advance simulated time with Engine.Run, and read back motor speeds, active flags,
 * positions or captured log text. The Slider helper builds the parts that the doors and elevator
 * move.
 */
using System.Linq;
using FlyingWormConsole3;
using UnityEngine;
using Xunit;

public class MachineryTests : World
{
    /// <summary>
    /// Builds a part moved only by its slider: the hinge joint is switched off and the slider motor
    /// on, so the door and elevator code can set motor speeds that the facts then read back.
    /// </summary>
    static GameObject Slider(GameObject parent, string name)
    {
        GameObject part = Part(parent, name);
        part.GetComponent<HingeJoint2D>().enabled = false;
        part.GetComponent<SliderJoint2D>().useMotor = true;
        return part;
    }

    [Fact]
    public void BreakablesReportDamageExplodeAndPushTheImpactingBodyAway()
    {
        GameManager gm = Level();
        ResearchLab lab = Add<ResearchLab>("Lab");
        Hinge hinge = Add<Hinge>("Hinge", lab.gameObject);
        HingeJoint2D joint = hinge.gameObject.AddComponent<HingeJoint2D>();
        hinge.breakType = "body";
        hinge.particleObj = Obj("Sparks", null, false);
        Prop prop = Obj("Prop", null, true, 0, 50).AddComponent<Prop>();
        prop.explosionObj = Obj("Boom", null, false);
        prop.disableObj = new[] { Obj("Mast", prop.gameObject) };
        Rigidbody2D rock = Obj("Rock", null, true, 3, 50).AddComponent<Rigidbody2D>();
        rock.gravityScale = 0;
        // One frame lets every component run its start-up before damage and joint-break messages
        // are sent.
        Engine.Frame();
        // Damage on its own leaves the lab intact; only the hinge's joint break, sent next, wrecks
        // both the lab and the game manager and starts the sparks and the sound.
        lab.DamageReceiver("window");
        Assert.False(lab.wrecked);
        hinge.SendMessage("OnJointBreak2D", joint);
        Assert.True(lab.wrecked && gm.wrecked);
        Assert.True(hinge.particleObj.activeSelf);
        Assert.True(hinge.GetComponent<AudioSource>().isPlaying);
        // The collision records the rock as the impacting body. After the break and one frame, the
        // rock at x 3, to the right of the prop at x 0, moves at +5 along x, away from it.
        prop.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = rock.gameObject, rigidbody = rock });
        prop.SendMessage("OnJointBreak2D", joint);
        Assert.True(prop.explosionObj.activeSelf);
        Assert.False(prop.disableObj[0].activeSelf);
        Engine.Frame();
        Assert.Equal(5, rock.velocity.x, 3);
        // The post is hit by an object with no rigidbody, and its break must still hide the lamp.
        Prop post = Obj("Post").AddComponent<Prop>();
        post.explosionObj = Obj("PostBoom", null, false);
        post.disableObj = new[] { Obj("Lamp", post.gameObject) };
        post.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = Obj("Ground") });
        post.SendMessage("OnJointBreak2D", joint);
        Assert.False(post.disableObj[0].activeSelf);
    }

    [Fact]
    public void DoorsElevatorAndLauncherRunTheirMotors()
    {
        DoorController doors = Add<DoorController>("Doors");
        doors.gameObject.AddComponent<AudioSource>();
        doors.door = new[] { Slider(doors.gameObject, "DoorA"), Slider(doors.gameObject, "DoorB") };
        Engine.Frame();
        // A collider staying in the trigger opens the doors: after 0.1 s the second door's motor
        // runs at +2 and the sound plays. A second later, with no new trigger, the first door's
        // motor has turned to -2.
        doors.SendMessage("OnTriggerStay2D", Obj("Rover").AddComponent<BoxCollider2D>());
        Engine.Run(0.1f);
        Assert.Equal(2, doors.door[1].GetComponent<SliderJoint2D>().motor.motorSpeed);
        Assert.True(doors.GetComponent<AudioSource>().isPlaying);
        Engine.Run(1);
        Assert.Equal(-2, doors.door[0].GetComponent<SliderJoint2D>().motor.motorSpeed);

        ElevatorController elevator = Add<ElevatorController>("Elevator");
        elevator.speed = 2;
        elevator.doorSpeed = 3;
        elevator.elevatorObj = Slider(elevator.gameObject, "Car");
        elevator.elevatorDoorObj = Part(elevator.gameObject, "CarDoor");
        Engine.Frame();
        // "up" aims the car at -speed, here -2. After one second it reads about -1, so the speed
        // ramps at about one unit per second, and the car door hinge runs at -doorSpeed while
        // moving. By 2.1 s the car is at full -2 and the door motor is back at +3.
        elevator.Operate("up");
        Engine.Run(1);
        Assert.InRange(elevator.speedCurrent, -1.02f, -0.98f);
        Assert.Equal(-3, elevator.elevatorDoorObj.GetComponent<HingeJoint2D>().motor.motorSpeed);
        Engine.Run(1.1f);
        Assert.Equal(-2, elevator.speedCurrent);
        Assert.Equal(3, elevator.elevatorDoorObj.GetComponent<HingeJoint2D>().motor.motorSpeed);
        // Half a second after "down" the speed reads about +0.5, which matches the same ramp
        // starting from zero rather than continuing from -2.
        elevator.Operate("down");
        Engine.Run(0.5f);
        Assert.InRange(elevator.speedCurrent, 0.48f, 0.52f);

        LauncherController launcher = Add<LauncherController>("Launcher");
        launcher.gameObject.AddComponent<AudioSource>();
        launcher.latchObj = Part(launcher.gameObject, "Latch");
        launcher.slideObj = Part(launcher.gameObject, "Slide");
        launcher.delay1 = 0.5f;
        launcher.delay2 = 0.5f;
        launcher.delay3 = 1;
        // With delays of 0.5, 0.5 and 1 the launcher cycles: latch at +10, then -10 after delay1,
        // then slide motor and sound on after delay2, then the slide motor off after delay3, then
        // the latch back at +10 as the cycle restarts.
        Engine.Frame();
        SliderJoint2D latch = launcher.latchObj.GetComponent<SliderJoint2D>();
        SliderJoint2D slide = launcher.slideObj.GetComponent<SliderJoint2D>();
        Assert.Equal(10, latch.motor.motorSpeed);
        Engine.Run(0.55f);
        Assert.Equal(-10, latch.motor.motorSpeed);
        Engine.Run(0.5f);
        Assert.True(slide.useMotor);
        Assert.True(launcher.GetComponent<AudioSource>().isPlaying);
        Engine.Run(1);
        Assert.False(slide.useMotor);
        Engine.Run(1);
        Assert.Equal(10, latch.motor.motorSpeed);
    }

    [Fact]
    public void SurvivorsAreReleasedWalkTheWaypointsAndArePickedUp()
    {
        GameManager gm = Level();
        GameObject area = Obj("Area");
        SurvivorLine line = Obj("Line", area, true, 100, 0).AddComponent<SurvivorLine>();
        Obj("Waypoint1", line.gameObject, true, 10, 0);
        Obj("Waypoint2", line.gameObject, true, 20, 0);
        line.survivorObj = Obj("Survivor", null, false);
        line.survivorQty = 2;
        line.nextObj = Obj("AllAboard", null, false);
        Engine.Frame();
        // The line is the area's first child; the released survivors are added to the area after
        // it, so children 1 and 2 are the first and second survivor.
        GameObject first = area.transform.GetChild(1).gameObject;
        GameObject last = area.transform.GetChild(2).gameObject;
        Assert.False(first.activeSelf);
        // The first survivor appears after about two seconds and the second about three seconds
        // later, by which time the first has walked on, so its x is greater.
        Engine.Run(2.1f);
        Assert.True(first.activeSelf);
        Assert.False(last.activeSelf);
        Engine.Run(3);
        Assert.True(last.activeSelf);
        Assert.True(first.transform.position.x > last.transform.position.x);
        // Reaching a survivor with the player hides it. nextObj appears and the line object is
        // destroyed only once the last survivor is picked up.
        gm.playerObj.transform.position = first.transform.position;
        Engine.Frame();
        Assert.False(first.activeSelf);
        Assert.False(line.nextObj.activeSelf);
        gm.playerObj.transform.position = last.transform.position;
        Engine.Frame();
        Assert.True(line.nextObj.activeSelf);
        Assert.Null(GameObject.Find("Line"));
    }

    [Fact]
    public void SwarmSpawnsDriftsHomeChasesThePlayerAndPulses()
    {
        GameManager gm = Level();
        GameObject bug = Obj("Bug", null, true, 0, 300);
        SpriteRenderer sprite = bug.AddComponent<SpriteRenderer>();
        PurpleFucker pulse = bug.AddComponent<PurpleFucker>();
        pulse.speed = 1;
        pulse.size = 2;
        // The swarm's home is at (0, 200) with a range of 100; the bug template is copied five
        // times into the private purpleFucker array.
        PurpleFuckerController swarm = Obj("Swarm", null, true, 0, 200).AddComponent<PurpleFuckerController>();
        swarm.purpleFuckerObj = bug;
        swarm.purpleFuckerQty = 5;
        swarm.range = 100;
        Engine.Frame();
        GameObject[] bugs = Get<GameObject[]>(swarm, "purpleFucker");
        Assert.Equal(5, bugs.Length);
        // Spawned copies start within 15 of home and, with no player near, stay within 30 of it in
        // y over five seconds.
        Assert.All(bugs, b => Assert.InRange(Vector2.Distance(b.transform.position, new Vector2(0, 200)), 0, 15));
        Engine.Run(5);
        Assert.All(bugs, b => Assert.InRange(b.transform.position.y, 170, 230));
        gm.playerObj.GetComponent<Rigidbody2D>().gravityScale = 0;
        // The player, held still at y 130, is 70 below home and so inside the range of 100, which
        // pulls the swarm's mean y down into 100 to 160.
        gm.playerObj.transform.position = new Vector3(0, 130, 0);
        Engine.Run(5);
        Assert.InRange(bugs.Average(b => b.transform.position.y), 100, 160);
        // The pulse lowers the sprite alpha below 1 and sets scale x to alpha times size, here
        // alpha × 2.
        Assert.True(sprite.color.a < 1);
        Assert.Equal(sprite.color.a * 2, bug.transform.localScale.x, 3);
    }

    [Fact]
    public void AnimationActionsFireEveryEventOfTheName()
    {
        int opened = 0, closed = 0;
        AnimationAction open = new AnimationAction { name = "open" };
        open.actionEvent.AddListener(() => opened++);
        AnimationAction close = new AnimationAction { name = "close" };
        close.actionEvent.AddListener(() => closed++);
        AnimationActions actions = Add<AnimationActions>("Animated");
        // Every entry is matched by name and the null entry is passed over, so the two "open"
        // entries fire twice and "close" not at all.
        actions.events = new[] { open, null, close, open };
        actions.SendMessage("InvokeAnimationAction", "open");
        Assert.Equal(2, opened);
        Assert.Equal(0, closed);
    }

    [Fact]
    public void HelpersPushAwayOverTheRadiusTurnAnglesIntoVectorsAndLog()
    {
        // Near sits 5 from the blast centre, inside the radius of 10; far sits 12 away, outside
        // it.
        Rigidbody2D near = Obj("Near", null, true, 5, 0).AddComponent<Rigidbody2D>();
        Rigidbody2D far = Obj("Far", null, true, 0, 12).AddComponent<Rigidbody2D>();
        near.AddExplosionForce(100, Vector2.zero, 10, 0, ForceMode2D.Impulse);
        far.AddExplosionForce(100, Vector2.zero, 10, 0, ForceMode2D.Impulse);
        // An impulse of 100 at half the radius gives a velocity of 50, matching a linear falloff
        // of 100 × (1 − 5/10) on the default mass of 1. Beyond the radius nothing is applied.
        Assert.Equal(new Vector2(50, 0), near.velocity);
        Assert.Equal(Vector2.zero, far.velocity);
        Assert.Equal(new Vector2(0, 2), MathHelpers.DegreeToVector2(90, 2));
        Assert.Equal(new Vector2(-1, 0), MathHelpers.RadianToVector2(Mathf.Deg2Rad * 180));
        Add<ConsoleProRemoteServer>("Remote");
        string log = Logged(() =>
        {
            ConsoleProDebug.LogToFilter("hello", "net");
            ConsoleProDebug.Watch("fuel", "0.5");
            ConsoleProDebug.Search("lander");
            Engine.Frame();
        });
        // Each console call logs its text, then a newline and a CPAPI command line naming the
        // filter, watch or search. During the frame the Remote component logs that its server is
        // disabled.
        Assert.Contains("hello\nCPAPI:{\"cmd\":\"Filter\" \"name\":\"net\"}", log);
        Assert.Contains("fuel : 0.5\nCPAPI:{\"cmd\":\"Watch\" \"name\":\"fuel\"}", log);
        Assert.Contains("CPAPI:{\"cmd\":\"Search\" \"text\":\"lander\"}", log);
        Assert.Contains("Remote Server is disabled", log);
    }
}
