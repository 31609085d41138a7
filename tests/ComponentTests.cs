/*
 * Builds single script objects by hand under a started menu or game and checks how each turns
 * input and time into results: ObjectorProgram's aim, health text and rocket timing,
 * CharacterScript's keys-to-inputs mapping, and CharacterEdgeScript's placement between two edge
 * bodies. Child gives each object an exact parent and local position, so the expected numbers can
 * be computed by hand.
 */
using UnityEngine;
using Xunit;

public class ComponentTests
{
    static GameObject Child(string name, GameObject parent, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        // With false, the local position set on the next line is taken as is; a null parent leaves
        // the object at the root.
        go.transform.SetParent(parent?.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    [Fact]
    public void ObjectorProgramAimsAtTheNearestCannonAndFiresAPushedRocketOnItsRealTimeClock()
    {
        ObjectorSpawner spawner = Start.Game();
        Start.HoldBoth();
        Play.Frames(3);
        GameObject holder = Child("Turret", null, 0, 0);
        holder.AddComponent<TextMesh>();
        GameObject body = Child("Program", holder);
        body.AddComponent<Rigidbody2D>();
        Child("RocketSpawn", body, 0.5f).AddComponent<Rigidbody2D>();
        ObjectorProgram program = body.AddComponent<ObjectorProgram>();
        program.rocket = spawner.objector.GetComponent<ObjectorScript>().rocket;
        program.shootFrequence = 500;
        int rockets = Object.FindObjectsOfType<Rocket>().Length;
        Play.Frames(2);
        // The expected rotation points along (-8, 4) from the program at the origin: 180·atan2(4,
        // −8)/π ≈ 153.43 degrees.
        Assert.Equal(180 * Mathf.Atan2(4, -8) / Mathf.PI, body.GetComponent<Rigidbody2D>().rotation, 3);
        Assert.Equal("100", holder.GetComponent<TextMesh>().text);
        // With shootFrequence 500, two frames give no rocket; after a 600 ms real sleep, one frame
        // fires one, so firing follows wall-clock time rather than frame count.
        Assert.Equal(rockets, Object.FindObjectsOfType<Rocket>().Length);
        System.Threading.Thread.Sleep(600);
        Play.Frames(1);
        Rocket fired = System.Linq.Enumerable.Last(Object.FindObjectsOfType<Rocket>());
        Assert.Equal(rockets + 1, Object.FindObjectsOfType<Rocket>().Length);
        Vector2 velocity = fired.GetComponent<Rigidbody2D>().velocity;
        // The speed is 100/60, and x = −2y means the rocket flies along the (-8, 4) aim.
        Assert.Equal(100 / 60f, velocity.magnitude, 3);
        Assert.Equal(-2 * velocity.y, velocity.x, 3);
        program.loseLifes(30);
        // loseLifes(30) takes the text from 100 to 70.
        Assert.Equal("70", holder.GetComponent<TextMesh>().text);

        // While paused, a 600 ms sleep fires nothing; one frame after unpausing, the second rocket
        // appears.
        Play.Click("Canvas/PauseButton");
        System.Threading.Thread.Sleep(600);
        Play.Frames(1);
        Assert.Equal(rockets + 1, Object.FindObjectsOfType<Rocket>().Length);
        Play.Click("Canvas/PauseButton");
        Play.Frames(1);
        Assert.Equal(rockets + 2, Object.FindObjectsOfType<Rocket>().Length);
    }

    [Fact]
    public void CharacterScriptTurnsHeldKeysIntoInputsEachPhysicsStep()
    {
        Start.Menu();
        GameObject go = Child("Character", null);
        go.AddComponent<Rigidbody2D>();
        CharacterScript character = go.AddComponent<CharacterScript>();
        Start.Keys(true, KeyCode.W, KeyCode.A);
        Play.Frames(2);
        // W gives y 1 and A gives x −1.
        Assert.Equal((-1f, 1f), (character.xInput, character.yInput));
        Start.Keys(true, KeyCode.S, KeyCode.D);
        // W, S and D are now held: W and S cancel to y 0, and D alone gives x 1.
        Start.Keys(false, KeyCode.A);
        Play.Frames(1);
        Assert.Equal((1f, 0f), (character.xInput, character.yInput));
    }

    [Fact]
    public void CharacterEdgeScriptMovesLAndRByKeysAndPlacesTheBodyFromThem()
    {
        Start.Menu();
        GameObject go = Child("Character", null);
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        CharacterEdgeScript character = go.AddComponent<CharacterEdgeScript>();
        character.edgeL = Child("EdgeL", null).AddComponent<Rigidbody2D>();
        character.edgeR = Child("EdgeR", null, 4, 4).AddComponent<Rigidbody2D>();
        Play.Frames(2);
        Assert.Equal((0f, 0f), (body.position.x, body.position.y));
        character.l = 1;
        character.r = 3;
        Play.Frames(1);
        // With the edges at (0, 0) and (4, 4) and l = 1, r = 3, the body sits at 1 + √1.5 ≈ 2.2247
        // on both axes.
        Assert.Equal(1 + Mathf.Sqrt(1.5f), body.position.x, 3);
        Assert.Equal(1 + Mathf.Sqrt(1.5f), body.position.y, 3);
        GameObject steep = Child("Steep", null);
        CharacterEdgeScript down = steep.AddComponent<CharacterEdgeScript>();
        steep.AddComponent<Rigidbody2D>();
        down.edgeL = character.edgeL;
        down.edgeR = Child("EdgeDown", null, 4, -2).AddComponent<Rigidbody2D>();
        down.l = 1;
        down.r = 3;
        Play.Frames(1);
        // With the right edge at (4, -2) instead, the body must sit 1.5 from (1, -0.5).
        Assert.Equal(1.5f, (steep.GetComponent<Rigidbody2D>().position - new Vector2(1, -0.5f)).magnitude, 3);
        Start.Keys(true, KeyCode.W, KeyCode.DownArrow);
        Play.Frames(1);
        // One frame with W and DownArrow held moves l up by 0.1 and r down by 0.1.
        Assert.Equal((1.1f, 2.9f), (character.l, character.r));
        Start.Keys(false, KeyCode.W, KeyCode.DownArrow);
        Start.Keys(true, KeyCode.S, KeyCode.UpArrow);
        Play.Frames(1);
        // S and UpArrow held for one frame reverse that step, back to 1 and 3 within four
        // decimals.
        Assert.Equal(1f, character.l, 4);
        Assert.Equal(3f, character.r, 4);
    }
}
