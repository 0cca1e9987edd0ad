/*
 * Exercises the story pieces: the intro scene's timed narration and fade into the first level, the
 * story level's checkpoint handling, typed narrative text with sound and comma pauses, the shroud,
 * music and static effects, and a dialog that steps through its lines and then moves away. Each
 * test advances the engine clock with Engine.Run or Engine.Frame and checks state at chosen
 * moments, so the times in the asserts are cumulative from the start of the test.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoryTests : World
{
    /// <summary>
    /// Builds a Narrative on a Text object with small, fixed typing and fade rates, which the
    /// timings in the tests below are worked from.
    /// </summary>
    static Narrative Text(string name, string textData, bool active = true)
    {
        Narrative narrative = Obj(name, null, active).AddComponent<Text>().gameObject.AddComponent<Narrative>();
        narrative.textData = textData;
        narrative.textSpeed = 0.1f;
        narrative.fadeSpeed = 1;
        return narrative;
    }

    [Fact]
    public void IntroShowsTheStoryThenOpensEuropaAndFadesToTheFirstLevel()
    {
        Load("LvlEIntro");
        // The intro runs with gravity switched off.
        Assert.Equal(Vector2.zero, Physics2D.gravity);
        Engine.Run(5.9f);
        // At 5.9 seconds the first narration has not appeared yet, while the camera has zoomed
        // past size 45 and lies closer to the origin than |(60, 40)| - 5, about 67.1.
        Assert.Null(GameObject.Find("Narrative1"));
        Assert.True(Camera.main.orthographicSize > 45);
        Assert.True(Camera.main.transform.position.magnitude < new Vector2(60, 40).magnitude - 5);
        Engine.Run(0.2f);
        Assert.NotNull(GameObject.Find("Narrative1"));
        Engine.Run(4);
        Assert.NotNull(GameObject.Find("Narrative2"));
        Engine.Run(7);
        // By 17.1 seconds both lines have started fading, but the scene fade object does not exist
        // yet.
        Assert.True(GameObject.Find("Narrative1").GetComponent<Text>().color.a < 1);
        Assert.True(GameObject.Find("Narrative2").GetComponent<Text>().color.a < 1);
        Assert.Null(GameObject.Find("FadeToScene"));
        Engine.Run(1);
        // By 18.1 seconds Europa's first level is unlocked, the play count is 1 and the save file
        // on disk already holds that count.
        Assert.True(GameData.gD.europaLevelAvailable[0]);
        Assert.Equal(1, GameData.gD.noPlays);
        Assert.Contains("\"noPlays\":1", SaveFile);
        Engine.Run(2.1f);
        // The switch to LvlE010 lands by 20.2 seconds.
        Assert.Equal("LvlE010", Scene);
    }

    [Fact]
    public void StoryLevelRunsItsStoryAtCheckpointZeroAndSkipsItPastOne()
    {
        // With checkpoint 0 the story plays under zero gravity: the first text is still fully
        // opaque at 3.9 s, the second has begun fading by 5 s, and the third object is switched on
        // by 6.1 s.
        StoryLvl001 story = Add<StoryLvl001>("Story");
        story.storyObj = new[] { Text("A", "a").gameObject, Text("B", "b").gameObject, Obj("C", null, false) };
        Engine.Run(3.9f);
        Assert.Equal(Vector2.zero, Physics2D.gravity);
        Assert.Equal(1, story.storyObj[0].GetComponent<Text>().color.a);
        Engine.Run(1.1f);
        Assert.True(story.storyObj[1].GetComponent<Text>().color.a < 1);
        Assert.False(story.storyObj[2].activeSelf);
        Engine.Run(1.1f);
        Assert.True(story.storyObj[2].activeSelf);

        // From checkpoint 1 the story is skipped in a single frame: both texts are off and the
        // last object is already on.
        GameData.checkpointNo = 1;
        story = Add<StoryLvl001>("Story");
        story.storyObj = new[] { Text("A", "a").gameObject, Text("B", "b").gameObject, Obj("C", null, false) };
        Engine.Frame();
        Assert.False(story.storyObj[0].activeSelf || story.storyObj[1].activeSelf);
        Assert.True(story.storyObj[2].activeSelf);
    }

    [Fact]
    public void NarrativeTypesWithSoundPausesAtCommasAndFadesOut()
    {
        // Only the narrative with playSound set types letter by letter with sound; the other shows
        // the whole string on its first frame and plays nothing.
        Narrative typed = Text("Typed", "ab,cd");
        typed.playSound = true;
        Narrative whole = Text("Whole", "ab,cd");
        Engine.Frame();
        Text text = typed.GetComponent<Text>();
        Assert.Equal("ab,cd", whole.GetComponent<Text>().text);
        Assert.False(whole.GetComponent<AudioSource>().isPlaying);
        // Typing reaches the comma by 0.25 s, then holds "ab," through 0.65 s and adds "c" by 0.85
        // s, so a comma pauses longer than one letter does.
        Engine.Run(0.25f);
        Assert.Equal("ab,", text.text);
        Assert.True(typed.GetComponent<AudioSource>().isPlaying);
        Engine.Run(0.4f);
        Assert.Equal("ab,", text.text);
        Engine.Run(0.2f);
        Assert.Equal("ab,c", text.text);
        // With fadeSpeed 1, alpha is near half 0.5 s after Fade, and the object switches itself
        // off by 1.1 s.
        typed.Fade();
        Engine.Run(0.5f);
        Assert.InRange(text.color.a, 0.4f, 0.6f);
        Engine.Run(0.6f);
        Assert.False(typed.gameObject.activeSelf);

        Shroud shroud = Obj("Shroud").AddComponent<SpriteRenderer>().gameObject.AddComponent<Shroud>();
        MusicLvl00 music = Add<MusicLvl00>("Music");
        music.fadeSpeed = 1;
        Static noise = Add<Static>("Static");
        Engine.Frame();
        // Music volume rises past 0.4 within half a second, Fade with false brings it to exactly 0
        // within 0.7 s, and by then the shroud has switched itself off.
        shroud.Fade();
        noise.SendMessage("Play");
        Engine.Run(0.5f);
        Assert.True(music.GetComponent<AudioSource>().volume > 0.4f);
        Assert.True(noise.GetComponent<AudioSource>().isPlaying);
        music.SendMessage("Fade", false);
        Engine.Run(0.7f);
        Assert.False(shroud.gameObject.activeSelf);
        Assert.Equal(0, music.GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void DialogShowsItsLinesThenMovesOffAndHandsOn()
    {
        // On its first frame the dialog shows its first line, slides the avatar to local x 450 and
        // turns the sound object on; each Next call moves to the following line.
        DialogScript dialog = Obj("Dialog").AddComponent<BoxCollider2D>().gameObject.AddComponent<DialogScript>();
        dialog.avatarObj = Obj("Avatar", dialog.gameObject).AddComponent<Image>().gameObject;
        dialog.textObj = Obj("Line").AddComponent<Text>().gameObject;
        dialog.soundObj = Obj("Sound", null, false);
        dialog.playSound = true;
        dialog.dialog = new[] { "one", "two" };
        dialog.dialogNextObj = Obj("Next", null, false);
        Engine.Frame();
        Text line = dialog.textObj.GetComponent<Text>();
        Assert.Equal("one", line.text);
        Assert.Equal(new Vector3(450, 0, 0), dialog.avatarObj.transform.localPosition);
        Assert.True(dialog.soundObj.activeSelf);
        dialog.Next();
        Assert.Equal("two", line.text);
        // A Next call past the last line disables the collider at once. By 0.3 s the dialog has
        // moved to y -1000, and only after about 1.3 s is dialogNextObj on and the dialog itself
        // off.
        dialog.Next();
        Assert.False(dialog.GetComponent<BoxCollider2D>().enabled);
        Engine.Run(0.3f);
        Assert.Equal(new Vector3(0, -1000, 0), dialog.transform.position);
        Assert.False(dialog.dialogNextObj.activeSelf);
        Engine.Run(1);
        Assert.True(dialog.dialogNextObj.activeSelf);
        Assert.False(dialog.gameObject.activeSelf);
    }
}
