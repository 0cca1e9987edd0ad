/*
 * Drives each vehicle and machine through its controls and damage: the scripted carrier actions,
 * the lander, carrier, cargo carrier, buggies, mag buggy, crane and magnet. Most tests start a
 * level with Level, build the vehicle with Rig so each part field gets joints, particles and
 * sound, and hand control to it with Drive. They then hold keys with Engine.Run or press them for
 * one frame with Engine.Frame, and check motor speeds, particle emission, fuel and the
 * GameManager's damaged and wrecked flags. Fuel starts at 1, so each fuel assert reads as the
 * total burned so far.
 */
using UnityEngine;
using Xunit;

public class VehicleTests : World
{
    static bool Emitting(GameObject go)
    {
        return go.GetComponent<ParticleSystem>().isEmitting;
    }

    static float MotorSpeed(GameObject go)
    {
        return go.GetComponent<SliderJoint2D>().motor.motorSpeed;
    }

    /// <summary>
    /// Reuses the hinge that Part has already added, or adds one on a bare object, and leaves it
    /// disabled so that a catch shows up as the joint becoming enabled.
    /// </summary>
    static Magnet Magnetize(GameObject go)
    {
        HingeJoint2D joint = go.GetComponent<HingeJoint2D>() ?? go.AddComponent<HingeJoint2D>();
        joint.enabled = false;
        Magnet magnet = go.AddComponent<Magnet>();
        magnet.lightGreen = Obj("Green", go, false);
        magnet.lightYellow = Obj("Yellow", go, false);
        magnet.lightRed = Obj("Red", go, false);
        return magnet;
    }

    [Fact]
    public void CarrierStepsClampUnclampMoveTheDoorsAndFireTheMainEngine()
    {
        GameManager gm = Level();
        Carrier carrier = Rig<Carrier>("Carrier", 100, 50);
        GameObject lander = gm.playerObj;
        carrier.landerObj = lander;
        // The dock point is 5 below the carrier at y 50, so the released lander should appear near
        // y 45.
        carrier.landerPositionObj.transform.localPosition = new Vector3(0, -5, 0);
        Engine.Frame();
        // Each action step has taken effect by the frame after it is added.
        Add<ActionClamp>("Clamp");
        Engine.Frame();
        Assert.False(lander.activeSelf);
        // Unclamping passes the carrier's velocity and spin to the lander, which the asserts below
        // read as 3 and 10.
        carrier.GetComponent<Rigidbody2D>().velocity = new Vector2(3, 0);
        carrier.GetComponent<Rigidbody2D>().angularVelocity = 10;
        Add<ActionUnclamp>("Unclamp");
        Engine.Frame();
        Assert.True(lander.activeSelf);
        Assert.Equal(3, lander.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(10, lander.GetComponent<Rigidbody2D>().angularVelocity);
        Assert.InRange(lander.transform.position.y, 44.9f, 45.1f);
        Add<ActionOpenDoors>("Open");
        Engine.Frame();
        // Opening drives the door slider motors at +4 and closing at -4.
        Assert.Equal(4, MotorSpeed(carrier.door[0]));
        Add<ActionCloseDoors>("Close");
        Engine.Frame();
        Assert.Equal(-4, MotorSpeed(carrier.door[1]));
        Add<ActionFireCarrierEngines>("Fire");
        Engine.Run(0.05f);
        Assert.True(Emitting(carrier.mainEngineObj[0]));
        // UndockLander opens the doors again and is gone from GameObject.Find within 1.1 s.
        Add<UndockLander>("Undock").carrierObj = carrier.gameObject;
        Engine.Run(1.1f);
        Assert.Equal(4, MotorSpeed(carrier.door[0]));
        Assert.Null(GameObject.Find("Undock"));
    }

    [Fact]
    public void LanderFiresItsEngineAndThrustersBurnsFuelAndWrecksOnDamage()
    {
        GameManager gm = Level();
        Lander lander = gm.playerObj.GetComponent<Lander>();
        // Holding s for one second fires the main engine, its sound and the scatter particles,
        // reaches a speed just under 3 and burns 0.05 fuel; a further second on a burns only 0.005
        // more, for a total of 0.945.
        Engine.Run(1, "s");
        Assert.True(Emitting(lander.enginePSObj));
        Assert.True(lander.engineSFXObj.activeSelf);
        Assert.True(lander.engineScatterObj.transform.GetChild(0).GetComponent<ParticleSystem>().isEmitting);
        Assert.InRange(gm.playerSpeed, 2.8f, 3);
        Assert.Equal(0.95f, gm.fuel, 2);
        Engine.Run(1, "a");
        Assert.Equal(0.945f, gm.fuel, 3);
        Assert.False(Emitting(lander.enginePSObj));
        Assert.True(Emitting(lander.lhsThrusterPSObj[0]));
        Assert.True(lander.thrusterSFXObj.activeSelf);
        // Holding a spins the lander with negative angular velocity and stops the main engine,
        // leaving its rotation between 180 and 359.
        Assert.True(lander.GetComponent<Rigidbody2D>().angularVelocity < 0);
        Assert.InRange(gm.playerRot, 180, 359);
        // Damage sets damaged at once; a sound is playing by 0.6 s, but the body stays until the
        // 4.1 s mark, when the explosion replaces it and the lander counts as wrecked.
        lander.DamageReceiver("thruster");
        Assert.True(gm.damaged);
        Engine.Run(0.6f);
        Assert.True(lander.GetComponent<AudioSource>().isPlaying);
        Assert.True(lander.bodyObj.activeSelf);
        Engine.Run(3.5f);
        Assert.False(lander.bodyObj.activeSelf);
        Assert.True(lander.explodeObj.activeSelf);
        Assert.True(gm.wrecked);
    }

    [Fact]
    public void CarrierEnginesDoorsFeetClampsAndDamage()
    {
        GameManager gm = Level();
        // The carrier flies at height 30 with enginePower 10, and lM is set to the ground-layer
        // bit. Its side bodies are freed from their joints and from gravity, so they move only
        // under engine thrust.
        Carrier carrier = Rig<Carrier>("Carrier", 100, 30);
        carrier.enginePower = 10;
        carrier.engineBias = 2;
        carrier.fuelBurn = 0.1f;
        carrier.lM = 1 << Scenes.GroundLayer;
        foreach (GameObject body in new[] { carrier.lhsBodyObj, carrier.rhsBodyObj })
        {
            body.GetComponent<HingeJoint2D>().enabled = false;
            body.GetComponent<SliderJoint2D>().enabled = false;
            body.GetComponent<Rigidbody2D>().gravityScale = 0;
        }
        Drive(carrier.gameObject);
        // Holding a fires only the left engine, lifts the left body at about 9.5 to 10 units per
        // second and burns 0.1 fuel.
        Engine.Run(1, "a");
        Assert.True(Emitting(carrier.lhsEnginePSObj));
        Assert.False(Emitting(carrier.rhsEnginePSObj));
        Assert.True(carrier.lhsEngineScatterObj.transform.GetChild(0).GetComponent<ParticleSystem>().isEmitting);
        Assert.InRange(carrier.lhsBodyObj.GetComponent<Rigidbody2D>().velocity.y, 9.5f, 10);
        Assert.Equal(0.9f, gm.fuel, 2);
        Engine.Run(1, "d");
        Assert.InRange(gm.playerSpeed, 19, 20);
        // Holding s fires the main engines and pushes the carrier to about 30 in x; after the
        // three seconds of burning, fuel is near 0.5.
        Engine.Run(1, "s");
        Assert.True(Emitting(carrier.mainEngineObj[1]));
        Assert.InRange(carrier.GetComponent<Rigidbody2D>().velocity.x, 29, 31);
        Assert.InRange(gm.fuel, 0.49f, 0.51f);
        // After two presses of h the doors are opening at speed 4. Then g drives the feet at 0.5,
        // n hides the lander, and m shows it again.
        Engine.Frame("h");
        Engine.Frame("h");
        Assert.Equal(4, MotorSpeed(carrier.door[0]));
        Engine.Frame("g");
        Assert.Equal(0.5f, MotorSpeed(carrier.foot[0]));
        Engine.Frame("n");
        Assert.False(carrier.landerObj.activeSelf);
        Engine.Frame("m");
        Assert.True(carrier.landerObj.activeSelf);
        // Main-engine damage marks the carrier damaged and keeps the main engine from firing under
        // s without wrecking it; body damage wrecks it.
        carrier.DamageReceiver("mainEngine");
        Assert.True(gm.damaged);
        Engine.Run(0.1f, "s");
        Assert.False(Emitting(carrier.mainEngineObj[0]));
        Assert.False(gm.wrecked);
        carrier.DamageReceiver("body");
        Assert.True(gm.wrecked);
    }

    [Fact]
    public void CargoCarrierEnginesHingedDoorsFeetAndDamage()
    {
        GameManager gm = Level();
        CargoCarrier cargo = Rig<CargoCarrier>("CargoCarrier", 100, 30);
        cargo.fuelBurn = 0.05f;
        Drive(cargo.gameObject);
        // Holding a and d together fires both side engines, and one second costs 0.1 fuel, twice
        // the fuelBurn of 0.05.
        Engine.Run(1, "ad");
        Assert.True(Emitting(cargo.lhsEnginePSObj) && Emitting(cargo.rhsEnginePSObj));
        Assert.Equal(0.9f, gm.fuel, 2);
        // This carrier's doors are hinges. The first h swings them at -10 with torque 100, and h
        // again after 4.1 s swings them at +10 with torque 3000.
        Engine.Frame("h");
        HingeJoint2D door = cargo.door[0].GetComponent<HingeJoint2D>();
        Assert.Equal(-10, door.motor.motorSpeed);
        Assert.Equal(100, door.motor.maxMotorTorque);
        Engine.Run(4.1f);
        Engine.Frame("h");
        Assert.Equal(10, door.motor.motorSpeed);
        Assert.Equal(3000, door.motor.maxMotorTorque);
        // The g key drives the feet slider at -0.5, the opposite sign to the carrier's feet.
        Engine.Frame("g");
        Assert.Equal(-0.5f, MotorSpeed(cargo.foot[1]));
        // Thruster damage alone does not wreck the cargo carrier. Body damage does, and after that
        // its engines stay off under a.
        cargo.DamageReceiver("thruster");
        Assert.False(gm.wrecked);
        cargo.DamageReceiver("body");
        Assert.True(gm.wrecked);
        Engine.Run(0.1f, "a");
        Assert.False(Emitting(cargo.lhsEnginePSObj));
    }

    [Fact]
    public void BuggiesDriveBurnOnlyWhileDrivingSoundTheirEngineAndWreck()
    {
        GameManager gm = Level();
        CargoBuggy cargo = Rig<CargoBuggy>("CargoBuggy");
        cargo.speed = 50;
        Drive(cargo.gameObject);
        // The cargo buggy's doors are hinges that swing at -10 on h, and body damage wrecks it at
        // once.
        Engine.Frame("h");
        Assert.Equal(-10, cargo.door[0].GetComponent<HingeJoint2D>().motor.motorSpeed);
        cargo.DamageReceiver("body");
        Assert.True(gm.wrecked);

        // Restart empties the world, so each of the three vehicles in this test runs in a fresh
        // level.
        Restart();
        gm = Level();
        Buggy buggy = Rig<Buggy>("Buggy");
        buggy.speed = 100;
        buggy.fuelBurn = 1;
        Drive(buggy.gameObject);
        // Half a second without keys burns no fuel.
        Engine.Run(0.5f);
        Assert.Equal(1, gm.fuel);
        // Holding a drives wheel 1's hinge motor at -speed, sets the engine sound to full volume,
        // and burns 0.1 fuel in the second even though fuelBurn is 1.
        Engine.Run(1, "a");
        Assert.Equal(-100, buggy.wheelObj[1].GetComponent<HingeJoint2D>().motor.motorSpeed);
        Assert.Equal(1, buggy.engineSFXObj.GetComponent<AudioSource>().volume, 2);
        Assert.Equal(0.9f, gm.fuel, 2);
        // Holding d drives wheel 0 at +speed, and 0.1 s after the keys are released the engine
        // sound is silent.
        Engine.Run(0.1f, "d");
        Assert.Equal(100, buggy.wheelObj[0].GetComponent<HingeJoint2D>().motor.motorSpeed);
        Engine.Run(0.1f);
        Assert.Equal(0, buggy.engineSFXObj.GetComponent<AudioSource>().volume);
        // Tank damage plays a sound by 0.6 s and wrecks the buggy only after that, by 4.1 s.
        buggy.DamageReceiver("tank");
        Engine.Run(0.6f);
        Assert.True(buggy.GetComponent<AudioSource>().isPlaying);
        Assert.False(gm.wrecked);
        Engine.Run(3.5f);
        Assert.True(gm.wrecked);

        Restart();
        gm = Level();
        // This buggy has demo set and is never driven; tank damage to it still leaves the level
        // unwrecked after 4.1 s.
        Buggy demo = Rig<Buggy>("DemoBuggy");
        demo.demo = true;
        Engine.Frame();
        demo.DamageReceiver("tank");
        Engine.Run(4.1f);
        Assert.False(gm.wrecked);
    }

    [Fact]
    public void MagBuggyArmAndMagnetAndCraneSliderChainAndMagnet()
    {
        GameManager gm = Level();
        MagBuggy buggy = Rig<MagBuggy>("MagBuggy");
        // With lifterSpeed 60, one second of q turns the arm to about -60 degrees.
        buggy.lifterSpeed = 60;
        buggy.magnetTime = 1;
        Magnet magnet = Magnetize(buggy.magnetObj);
        Drive(buggy.gameObject);
        HingeJoint2D arm = buggy.lifterObj.GetComponent<HingeJoint2D>();
        Engine.Run(1, "q");
        Assert.InRange(arm.jointAngle, -61, -59);
        // Three more seconds would reach -240, but the arm stays near -180 with its motor stopped.
        Engine.Run(3, "q");
        Assert.InRange(arm.jointAngle, -182, -180);
        Assert.Equal(0, arm.motor.motorSpeed);
        // Holding e drives the arm back at +60.
        Engine.Run(1, "e");
        Assert.Equal(60, arm.motor.motorSpeed);
        // One press of r turns the magnet red, and it is still red at 0.5 s. With magnetTime 1 it
        // has turned yellow by 1.1 s.
        Engine.Frame("r");
        Assert.True(magnet.lightRed.activeSelf);
        Engine.Run(0.5f, "r");
        Assert.True(magnet.lightRed.activeSelf);
        Engine.Run(0.6f);
        Assert.True(magnet.lightYellow.activeSelf);
        // Tank damage wrecks the mag buggy by 4.1 s.
        buggy.DamageReceiver("tank");
        Engine.Run(4.1f);
        Assert.True(gm.wrecked);

        Restart();
        gm = Level();
        Crane crane = Rig<Crane>("Crane");
        // The crane moves on a slider motor at its root, added here because Rig gives the root
        // object none.
        crane.gameObject.AddComponent<SliderJoint2D>().useMotor = true;
        crane.speed = 5;
        crane.chainSpeed = 1;
        crane.magnetTime = 1;
        magnet = Magnetize(crane.magnetObj);
        Drive(crane.gameObject);
        // With speed 5, one second of a moves the crane about 5 in x with its engine sound at full
        // volume.
        Engine.Run(1, "a");
        Assert.InRange(crane.transform.position.x, 4.8f, 5);
        Assert.Equal(1, crane.engineSFXObj.GetComponent<AudioSource>().volume);
        // With chainSpeed 1, three seconds of s lengthen the chain to about 3.5, so it began near
        // 0.5; the first chain child's y scale follows chainLength.
        Engine.Run(3, "s");
        Assert.InRange(crane.chainLength, 3.5f, 3.52f);
        Assert.Equal(crane.chainLength, crane.chainObj.transform.GetChild(0).localScale.y);
        // Four seconds of w would give -0.5, but the chain stops near 0.5.
        Engine.Run(4, "w");
        Assert.InRange(crane.chainLength, 0.48f, 0.5f);
        Engine.Frame("r");
        Assert.True(magnet.lightRed.activeSelf);
    }

    [Fact]
    public void MagnetJoinsAMagneticBodyLetsGoAndBreaksWhenPulledAway()
    {
        Magnet magnet = Magnetize(Obj("Magnet"));
        magnet.breakThreshold = 1;
        // The load sits 1 unit to the right with a Hook child at -0.5. It carries the Magnetic tag
        // and floats free of gravity.
        GameObject load = Obj("Load", null, true, 1, 0);
        load.tag = "Magnetic";
        Rigidbody2D body = load.AddComponent<Rigidbody2D>();
        body.gravityScale = 0;
        Obj("Hook", load, true, -0.5f, 0);
        HingeJoint2D joint = magnet.GetComponent<HingeJoint2D>();
        Engine.Frame();
        // The collision is sent by hand. The magnet enables its hinge on the load's own body and
        // shows green.
        magnet.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = load, rigidbody = body });
        Assert.True(joint.enabled);
        Assert.Same(body, joint.connectedBody);
        Assert.True(magnet.lightGreen.activeSelf);
        // Successive SetMagnet calls first release the load and show red, then show yellow. In
        // yellow, a new touch catches the load again.
        magnet.SetMagnet();
        Assert.False(joint.enabled);
        Assert.True(magnet.lightRed.activeSelf);
        magnet.SetMagnet();
        Assert.True(magnet.lightYellow.activeSelf);
        magnet.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = load, rigidbody = body });
        Assert.True(joint.enabled);
        // With breakThreshold 1, moving the load 3 units away breaks the joint on the next frame
        // and leaves the light yellow.
        load.transform.position = new Vector3(3, 0, 0);
        Engine.Frame();
        Assert.False(joint.enabled);
        Assert.True(magnet.lightYellow.activeSelf);
    }
}
