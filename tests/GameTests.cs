/*
 * xUnit tests that drive the game through the console frame loop: the constructor builds a fresh
 * game scene for each test and runs one frame so every Start has run. Each test then holds keys
 * for chosen numbers of frames and checks the cars, the pickups and the health bar. Parallel runs
 * are turned off because Setup, SceneManager and PlayMode keep static state that every test
 * rebuilds. At 0.02 seconds a frame, 50 frames make one second.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// The same place as the first obstacle that Program.Game lays out.
    /// </summary>
    static readonly Vector3 Spikes = new Vector3(0, 500, 0); // an obstacle
    readonly Car_Drive car;

    public GameTests()
    {
        Program.Setup();
        SceneManager.LoadScene(1);
        Frames(1);
        car = Car("car1");
    }

    static void Frames(int n, params string[] keys)
    {
        for (int i = 0; i < n; i++) PlayMode.Frame(keys);
    }

    static Car_Drive Car(string name) => Object.FindObjectsOfType<Car_Drive>(true).First(c => c.gameObject.name == name);
    static PowerUp[] Pickups() => Object.FindObjectsOfType<PowerUp>(false);
    static float Heading(Component c) => Program.Heading(c.transform);
    static float Distance(Vector3 a, Vector3 b) => System.MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));

    // A new pickup, started away from the cars, then put on car1.
    PowerUp Drop(int mode = 0)
    {
        // The pickup starts far from every car so its first frame can run Start without touching
        // one; the next frame, after it is moved onto car1, brings the contact.
        var pickup = Object.Instantiate(Object.FindObjectsOfType<powerupSpawner>(false)[0].PowerUp, new Vector3(900, 800, 0), default).GetComponent<PowerUp>();
        Frames(1);
        (pickup.Mode, pickup.transform.position) = (mode > 0 ? mode : pickup.Mode, car.transform.position);
        Frames(1);
        return pickup;
    }

    [Fact]
    public void MenuButtonsGoBackPlayAndQuit()
    {
        var menu = Object.FindObjectsOfType<MainMenu>(false)[0];
        menu.GoToMenu();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        menu.PlayGame();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        menu.QuitGame();
        Assert.True(Application.quit);
    }

    [Fact]
    public void EachPressOfLeftbtnFlipsTheTurn()
    {
        float start = Heading(car);
        Frames(10);
        Frames(10, "a");
        Frames(1);
        Frames(5, "a");
        // At turnSpeed 100 a frame turns 2 degrees: 10 unpressed frames give -20, 10 frames after
        // a fresh press give +20, 1 released frame keeps turning the same way for +2, and 5 frames
        // after a new press give -10.
        Assert.Equal(start - 20 + 20 + 2 - 10, Heading(car), 2);
    }

    [Fact]
    public void RightbtnThrottlesToACapAndTheCarCoastsDownToMinusTheRate()
    {
        car.velocity = 0;
        Frames(40, "d");
        Assert.Equal(300, car.velocity);
        var from = car.transform.position;
        Frames(1);
        Assert.Equal(299.6f * 0.02f, Distance(car.transform.position, from), 3);
        car.velocity = -9.9f;
        Frames(2);
        Assert.Equal(-10.3f, car.velocity, 3);
    }

    [Fact]
    public void TheMouseCarTurnsAtALeftClickThrottlesOnTheRightAndMovesOnceAFrame()
    {
        var mouse = Car("car3");
        Vector3 mouseFrom = mouse.transform.position, from = car.transform.position;
        Frames(20, "mouse1", "d");
        // Over the same 20 frames the mouse car covers the same distance as car1.
        Assert.Equal(Distance(car.transform.position, from), Distance(mouse.transform.position, mouseFrom), 2);
        float heading = Heading(mouse);
        Frames(1, "mouse0");
        Assert.Equal(heading + 2, Heading(mouse), 2);
    }

    [Fact]
    public void PastAnEdgeTheCarComesBackAtTheOppositeOneOnBothAxesAtACorner()
    {
        // 1001 lies past the right edge, so the car should come back at -1000.
        car.transform.position = new Vector3(1001, 0, 0);
        Frames(1);
        Assert.Equal(-1000, car.transform.position.x, 0);
        car.transform.position = new Vector3(-1001, 901, 0);
        Frames(1);
        // Past the left edge and above 900 at once, the car lands on the opposite corner.
        Assert.Equal(0, Distance(car.transform.position, new Vector3(1000, -1000, 0)), 0);
    }

    [Fact]
    public void SpikesCostALifeLeaveAnExplosionAndResetTheCarUntilNoLivesAreLeft()
    {
        var sprite = car.gameObject.GetComponent<SpriteRenderer>();
        // The car is grown and its spikes are shown first, so the next frame can show that the
        // reset undoes both.
        car.transform.localScale = new Vector3(200, 200, 1);
        car.RearSpikes.SetActive(true);
        car.transform.position = Spikes;
        Frames(1);
        // On the hit frame the car has lost one life, is back at SpawnPoint and is hidden; it
        // shows again a frame later.
        Assert.Equal((2, 2f, car.SpawnPoint, false), (car.currentHealth, car.healthBar.slider.value, car.transform.position, sprite.enabled));
        Assert.Contains(Object.FindObjectsOfType<Transform>(false), t => t.gameObject.name == "explosion");
        Frames(1);
        Assert.Equal((true, 100f, false), (sprite.enabled, car.transform.localScale.x, car.RearSpikes.activeSelf));
        (car.currentHealth, car.transform.position) = (1, Spikes);
        // Two frames, so the last life can be lost on the second.
        Frames(2);
        Assert.False(car.gameObject.activeSelf); // the last life
    }

    [Fact]
    public void EachPickupModeHasItsEffect()
    {
        Drop(1);
        Assert.Equal(599.6f, car.velocity, 3);
        Drop(2);
        Assert.Equal(199.99f, car.turnSpeed, 3);
        // Just above 100, so three frames are enough for the turn speed to settle at 100.
        car.turnSpeed = Car("car3").turnSpeed = 100.015f;
        Frames(3);
        Assert.Equal((100f, 100f), (car.turnSpeed, Car("car3").turnSpeed)); // falls back to 100 and stays
        car.currentHealth = 1;
        car.healthBar.SetHealth(1);
        Drop(3);
        Assert.Equal((3, 3f), (car.currentHealth, car.healthBar.slider.value));
        Drop(4);
        Assert.Equal(50, car.transform.localScale.x);
        Drop(5);
        Assert.Equal(200, car.transform.localScale.x);
        Drop(6);
        Assert.True(car.animator.GetBool("back") && car.RearSpikes.activeSelf);
    }

    [Fact]
    public void APickupTakesARandomModeAndPopsWhenHit()
    {
        var pickup = Drop();
        Assert.Same(new[] { pickup.fast, pickup.turn, pickup.heart, pickup.shrink, pickup.grow, pickup.back }[pickup.Mode - 1], pickup.gameObject.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal((pickup.Mode, true), (pickup.animator.GetInteger("mode"), pickup.animator.GetBool("pop")));
        // The popped pickup is still there 28 frames after the hit and gone three frames later.
        Frames(28);
        Assert.Contains(pickup, Pickups());
        Frames(3);
        Assert.DoesNotContain(pickup, Pickups());
    }

    [Fact]
    public void TheSpawnerDropsAPickupEverySpawnRtSecondsInsideTheWrapLimits()
    {
        // With the constructor's frame this is 146 frames, 2.92 seconds, just short of SpawnRt;
        // ten more frames pass 3 seconds.
        Frames(145);
        Assert.Empty(Pickups());
        Frames(10);
        var at = Assert.Single(Pickups()).transform.position;
        Assert.True(at.x > -1000 && at.x < 1000 && at.y > -1000 && at.y < 900);
    }

    [Fact]
    public void TheHealthBarShowsHealthAgainstMaxhealthInItsGradientsColour()
    {
        var bar = car.healthBar;
        Assert.Equal((3f, 3f, bar.gradient.Evaluate(1)), (bar.slider.value, bar.slider.maxValue, bar.fill.color));
        car.transform.position = Spikes;
        Frames(1);
        // One hit leaves 2 of 3 lives, so the fill shows the gradient at 2/3.
        Assert.Equal(bar.gradient.Evaluate(2f / 3), bar.fill.color);
    }

    [Fact]
    public void TheHealthBarKeepsFacingTheCameraAsTheCarTurns()
    {
        Frames(20);
        // The car has turned, but the bar's heading stays at 0.
        Assert.Equal((-42f, 0f), (System.MathF.Round(Heading(car)), Heading(car.healthBar)));
    }
}
