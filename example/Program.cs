// The engine's part, and no more: builds the table with the stand-in, wired the way a scene would
// wire it, starts the ball and delivers the collisions named on the command line as TAG@X,Y.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Sets up one ball, six tagged colliders, the score texts, the audio manager and the global custom
// pictures. Awake goes to the audio and globals objects before Start goes to the ball. Each
// argument then moves the ball, delivers one collision, runs one 1/60 s Update and prints a status
// line. A malformed argument ends the run with exit code 2; otherwise the run returns 0.
var ballObject = new GameObject("Ball");
var ball = ballObject.AddComponent<Ball>();
ballObject.AddComponent<Rigidbody2D>();
var ballRenderer = ballObject.AddComponent<SpriteRenderer>();
ballObject.AddComponent<CircleCollider2D>();
ball.cardRenderer = new GameObject("Card");
ball.goalZoneRenderer = new GameObject("GoalZone").AddComponent<SpriteRenderer>();
ball.goalZoneReceiving = new GameObject("GoalZoneReceiving").AddComponent<SpriteRenderer>();
ball.spriteSetup = new[] { new Sprite { name = "ball" }, new Sprite { name = "star" } };
ball.triesForCustomSprites = 2;
ball.initialSpeed = 5;
ball.speedMultiplier = 4;
ball.maxX = 12;
ball.maxY = 6;

// Paddles are tagged Player at x = ±8, walls keep the default tag Untagged at y = ±5, and goals
// are tagged Respawn at x = ±10.
var colliders = new List<Collider2D>
{
    Collider("Player", -8, 0), Collider("Player", 8, 0),
    Collider("Untagged", 0, 5), Collider("Untagged", 0, -5),
    Collider("Respawn", -10, 0), Collider("Respawn", 10, 0)
};

var game = new GameObject("Game").AddComponent<PongersGame>();
game.leftScoreText = new GameObject("LeftScore").AddComponent<Text>();
game.rightScoreText = new GameObject("RightScore").AddComponent<Text>();
game.leftScoreText.text = game.rightScoreText.text = "0";
ball.PongersGame = game;

var audioObject = new GameObject("Audio");
var speaker = audioObject.AddComponent<AudioSource>();
// SoundID names only value 0, so the nine clips are named SongFail and then "1" to "8", the way
// ToString prints an undefined enum value.
audioObject.AddComponent<BassAudioManager>().sounds =
    Enumerable.Range(0, 9).Select(id => new AudioClip { name = ((SoundID) id).ToString() }).ToArray();

var globalsObject = new GameObject("Globals");
globalsObject.AddComponent<GlobalVariables>().customSprites = new Dictionary<string, Sprite>
{
    ["cat"] = new Sprite { name = "custom cat" },
    ["dog"] = new Sprite { name = "custom dog" }
};

// Both Awake calls come first so that BAMInstance and INSTANCE are already set when the ball gets
// Start.
audioObject.SendMessage("Awake");
globalsObject.SendMessage("Awake");
ballObject.SendMessage("Start");
Print("serve");

foreach (var arg in args)
{
    // "Respawn@10,0" splits into ["Respawn", "10", "0"]. The invariant culture makes "8.5" parse
    // the same in any locale.
    var parts = arg.Split('@', ',');
    if (parts.Length != 3
        || !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var x)
        || !float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var y))
    {
        Console.Error.WriteLine($"expected TAG@X,Y, got {arg}");
        return 2;
    }
    ball.transform.localPosition = new Vector3(x, y, 0);
    // Picks the nearest collider with that tag by squared distance, so Player@7,2 gets the paddle
    // at (8, 0). An unknown tag gives null, and a new collider is made at the ball's point.
    var collider = colliders.Where(c => c.CompareTag(parts[0]))
        .OrderBy(c => Math.Pow(c.transform.localPosition.x - x, 2) + Math.Pow(c.transform.localPosition.y - y, 2))
        .FirstOrDefault() ?? Collider(parts[0], x, y);
    ballObject.SendMessage("OnCollisionEnter2D", new Collision2D(collider));
    Time.deltaTime = 1 / 60f;
    ballObject.SendMessage("Update");
    Print(arg);
}
return 0;

Collider2D Collider(string tag, float x, float y)
{
    var gameObject = new GameObject(tag) { tag = tag };
    gameObject.transform.localPosition = new Vector3(x, y, 0);
    return gameObject.AddComponent<Collider2D>();
}

void Print(string what)
{
    // The sound column shows the last clip ever played, so it can repeat a clip from an earlier
    // step.
    var position = ball.transform.localPosition;
    var velocity = ballObject.GetComponent<Rigidbody2D>().velocity;
    Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
        "{0,-14} look {1,-10} position ({2:F2}, {3:F2}) velocity ({4:F2}, {5:F2}) spin {6:F3} score {7}-{8} sound {9}",
        what, ballRenderer.enabled ? ballRenderer.sprite.name : "card", position.x, position.y,
        velocity.x, velocity.y, ball.transform.localEulerAngles.z,
        game.leftScoreText.text, game.rightScoreText.text, speaker.lastPlayedClip?.name ?? "none"));
}
