/*
 * Each test builds a fresh Table, wired like the example program, with Awake and Start sent in the
 * engine's order. Ball is then checked only through what it leaves behind: the Rigidbody2D
 * velocity, the transform, the renderer and card state, the score texts and the clip the
 * AudioSource played last. The choice of look is random, so tests that need a particular one keep
 * serving goals through ServeUntil.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives Ball as the engine does, through SendMessage. The managers' instances are static, so
/// the tests stay in this one class and run one at a time.
/// </summary>
public class BallTests
{
    private sealed class Table
    {
        public readonly GameObject BallObject = new GameObject("Ball");
        public readonly Ball Ball;
        public readonly SpriteRenderer Renderer;
        public readonly PongersGame Game;
        /// <summary>
        /// Nine clips, so the paddle and wall sounds numbered 5 to 8 and SongFail at 0 all have an
        /// entry that a test can find by index.
        /// </summary>
        public readonly AudioClip[] Sounds = Enumerable.Range(0, 9).Select(_ => new AudioClip()).ToArray();
        public readonly AudioSource Speaker;

        /// <summary>A table like the example's, with initialSpeed 5, speedMultiplier 4, maxX 12 and maxY 6.</summary>
        public Table(int builtInSprites = 0, int customSprites = 0, int tries = 2, bool manager = true, bool speaker = true)
        {
            // The instances are cleared first, so a table built with manager or customSprites
            // turned off does not see the objects left by an earlier table.
            BassAudioManager.BAMInstance = null;
            GlobalVariables.INSTANCE = null;
            Ball = BallObject.AddComponent<Ball>();
            BallObject.AddComponent<Rigidbody2D>();
            Renderer = BallObject.AddComponent<SpriteRenderer>();
            BallObject.AddComponent<CircleCollider2D>();
            Ball.cardRenderer = new GameObject("Card");
            Ball.goalZoneRenderer = new GameObject("GoalZone").AddComponent<SpriteRenderer>();
            Ball.goalZoneReceiving = new GameObject("GoalZoneReceiving").AddComponent<SpriteRenderer>();
            Ball.spriteSetup = Enumerable.Range(0, builtInSprites).Select(_ => new Sprite()).ToArray();
            Ball.triesForCustomSprites = tries;
            Ball.initialSpeed = 5;
            Ball.speedMultiplier = 4;
            Ball.maxX = 12;
            Ball.maxY = 6;
            Game = new GameObject("Game").AddComponent<PongersGame>();
            Game.leftScoreText = new GameObject("LeftScore").AddComponent<Text>();
            Game.rightScoreText = new GameObject("RightScore").AddComponent<Text>();
            Ball.PongersGame = Game;
            if (manager)
            {
                var audioObject = new GameObject("Audio");
                // Without an AudioSource, GetComponent gives null in Awake, so
                // DetectsWindowsSoundDevices is false through Object's bool conversion.
                Speaker = speaker ? audioObject.AddComponent<AudioSource>() : null;
                audioObject.AddComponent<BassAudioManager>().sounds = Sounds;
                // Awake on the audio and globals objects runs before the ball's Start, the same
                // order the example program uses.
                audioObject.SendMessage("Awake");
            }
            if (customSprites > 0)
            {
                var globalsObject = new GameObject("Globals");
                globalsObject.AddComponent<GlobalVariables>().customSprites =
                    Enumerable.Range(0, customSprites).ToDictionary(i => "custom" + i, _ => new Sprite());
                globalsObject.SendMessage("Awake");
            }
            BallObject.SendMessage("Start");
        }

        public Vector2 Velocity => BallObject.GetComponent<Rigidbody2D>().velocity;
        public Vector3 Position => Ball.transform.localPosition;
        /// <summary>
        /// The card counts as showing only when the card object is active and the sprite renderer
        /// is off.
        /// </summary>
        public bool IsCard => Ball.cardRenderer.activeSelf && !Renderer.enabled;

        /// <summary>Puts the ball at (x, y) and delivers a collision with a collider of that tag at (colliderX, colliderY).</summary>
        public void Hit(string tag, float x, float y, float colliderX, float colliderY)
        {
            Ball.transform.localPosition = new Vector3(x, y, 0);
            var other = new GameObject(tag) { tag = tag };
            other.transform.localPosition = new Vector3(colliderX, colliderY, 0);
            // Each hit makes a new collider object, so colliders from earlier hits take no part in
            // later ones.
            BallObject.SendMessage("OnCollisionEnter2D", new Collision2D(other.AddComponent<Collider2D>()));
        }

        public void GoalOnTheRight()
        {
            // A Respawn hit at x = 10 is a goal on the right, which PongersGame scores for the
            // left player.
            Hit("Respawn", 10, 0, 10, 0);
        }

        public void ServeUntil(Func<bool> wanted)
        {
            // Up to 200 goals are served until the random choice gives the wanted look, and the
            // final assert fails the test if it never came.
            for (var serve = 0; serve < 200 && !wanted(); serve++)
            {
                GoalOnTheRight();
            }
            Assert.True(wanted());
        }

        public float Frame()
        {
            Time.deltaTime = 1 / 60f;
            BallObject.SendMessage("Update");
            // The angle is in degrees from 0 up to 360, as eulerAngles gives it.
            return Ball.transform.localEulerAngles.z;
        }
    }

    [Fact]
    public void ServeStartsFromTheCentreAndGoesAwayFromTheSideThatScored()
    {
        var table = new Table();
        Assert.Equal(new Vector3(0, 0, 0), table.Position);
        Assert.Equal(5, Math.Abs(table.Velocity.x));
        Assert.InRange(table.Velocity.y, -2.9f, 3.1f);

        table.GoalOnTheRight();
        Assert.Equal(-5, table.Velocity.x);
        table.Hit("Respawn", -10, 0, -10, 0);
        Assert.Equal(5, table.Velocity.x);
    }

    [Fact]
    public void WithNoSpritesEveryServeIsTheCardWithGoalZonesOfOneFretColour()
    {
        var table = new Table();
        for (var serve = 0; serve < 20; serve++)
        {
            Assert.True(table.IsCard);
            var index = Array.IndexOf(FretColors.innerColors, table.Ball.goalZoneReceiving.color);
            Assert.InRange(index, 0, 4);
            // Array.IndexOf matches colours field by field, so the inner colour must be exactly
            // one entry, and the outer colour is expected at that same index.
            Assert.Equal(FretColors.outerColors[index], table.Ball.goalZoneRenderer.color);
            table.GoalOnTheRight();
        }
    }

    [Fact]
    public void BuiltInSpriteHidesTheCardAndCentresTheCollider()
    {
        var table = new Table(builtInSprites: 1);
        table.ServeUntil(() => table.Renderer.enabled);
        Assert.Same(table.Ball.spriteSetup[0], table.Renderer.sprite);
        Assert.False(table.Ball.cardRenderer.activeSelf);
        Assert.Equal(Vector2.zero, table.BallObject.GetComponent<CircleCollider2D>().offset);
    }

    [Fact]
    public void CustomPictureGetsTheOffsetColliderAndDropsOutAfterItsTries()
    {
        // A thousand tries keeps the custom picture available for all 200 serves that ServeUntil
        // may need.
        var table = new Table(customSprites: 1, tries: 1000);
        table.ServeUntil(() => table.Renderer.enabled);
        Assert.Same(GlobalVariables.INSTANCE.customSprites["custom0"], table.Renderer.sprite);
        Assert.Equal(new Vector2(0.32f, 0.32f), table.BallObject.GetComponent<CircleCollider2D>().offset);

        // Start and one re-serve use up the two tries; from then on only the card is left.
        table = new Table(customSprites: 1, tries: 2);
        table.GoalOnTheRight();
        for (var serve = 0; serve < 20; serve++)
        {
            table.GoalOnTheRight();
            Assert.True(table.IsCard);
        }
    }

    [Fact]
    public void PaddleHitReversesAndSpeedsUpAimsByTheOffsetAndIsCapped()
    {
        var table = new Table();
        var served = table.Velocity.x;
        table.Hit("Player", 8, 3, 8, 1);
        // A ball 2 units above the paddle's centre, with speedMultiplier 4, is expected to leave
        // with vertical speed 2. A serve at 5 comes back at -6.5.
        Assert.Equal(-1.3f * served, table.Velocity.x, 4);
        Assert.Equal(4 * 0.5f, table.Velocity.y, 4);
        Assert.InRange(Array.IndexOf(table.Sounds, table.Speaker.lastPlayedClip), 5, 8);

        table.Ball.maxX = 6;
        table.Ball.speedMultiplier = 20;
        // With the caps lowered, -6.5 × -1.3 = 8.45 is held to maxX 6, and 20 × 0.5 = 10 is held
        // to maxY 6.
        table.Hit("Player", 8, 3, 8, 1);
        Assert.Equal(6 * Math.Sign(served), table.Velocity.x);
        Assert.Equal(6, table.Velocity.y);
        table.Hit("Player", 8, 3, 8, 1);
        Assert.Equal(-6 * Math.Sign(served), table.Velocity.x);
    }

    [Fact]
    public void WallFlipsOnlyTheVerticalSpeed()
    {
        var table = new Table();
        var before = table.Velocity;
        // A wall at (0, 5) with the ball at (3, 5) should flip only y. The comparison is exact,
        // field by field.
        table.Hit("Untagged", 3, 5, 0, 5);
        Assert.Equal(new Vector2(before.x, -before.y), table.Velocity);
    }

    [Fact]
    public void GoalScoresForTheOtherSideAndReservesFromTheCentre()
    {
        var table = new Table();
        table.Hit("Respawn", 10, 2, 10, 0);
        Assert.Equal("1", table.Game.leftScoreText.text);
        Assert.Equal("0", table.Game.rightScoreText.text);
        Assert.Equal(new Vector3(0, 0, 0), table.Position);
        // A goal is expected to play the SongFail clip, index 0 of Sounds.
        Assert.Same(table.Sounds[(int) SoundID.SongFail], table.Speaker.lastPlayedClip);

        table.Hit("Respawn", -10, 0, -10, 0);
        Assert.Equal("1", table.Game.rightScoreText.text);
    }

    [Fact]
    public void CardSpinsFasterEachFrameAndASpriteDoesNotTurn()
    {
        var card = new Table();
        Assert.False(card.BallObject.GetComponent<Rigidbody2D>().freezeRotation);
        float angle = 0, step = 0;
        for (var frame = 0; frame < 5; frame++)
        {
            var next = card.Frame();
            // Each frame must turn further than the one before. This check relies on five frames
            // staying under a full 360° turn, since wrapping to 0 would make the difference
            // negative.
            Assert.True(next - angle > step);
            step = next - angle;
            angle = next;
        }

        var sprite = new Table(builtInSprites: 1);
        sprite.ServeUntil(() => sprite.Renderer.enabled);
        Assert.True(sprite.BallObject.GetComponent<Rigidbody2D>().freezeRotation);
        // Exactly 0, so a sprite ball may not turn at all.
        Assert.Equal(0, sprite.Frame());
    }

    [Fact]
    public void WithoutAManagerOrASoundOutputTheBallIsSilentAndStillPlays()
    {
        foreach (var table in new[] { new Table(manager: false), new Table(speaker: false) })
        {
            var served = table.Velocity.x;
            // A hit at the paddle's centre gives the plain 1.3× reversal. The wall hit and the
            // goal must also run without a manager or sound output.
            table.Hit("Player", 8, 0, 8, 0);
            Assert.Equal(-1.3f * served, table.Velocity.x, 4);
            table.Hit("Untagged", 3, 5, 0, 5);
            table.GoalOnTheRight();
            Assert.Equal("1", table.Game.leftScoreText.text);
        }
    }

    [Fact]
    public void ColliderOfAnotherTagLeavesTheVelocityAsItWas()
    {
        var table = new Table();
        var before = table.Velocity;
        // Finish is none of Player, Untagged or Respawn.
        table.Hit("Finish", 3, 0, 3, 0);
        Assert.Equal(before, table.Velocity);
    }
}
