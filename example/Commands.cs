/*
 * Turns each text line into one input to the running scene: waiting whole frames, pressing a key
 * or holding the mouse for one frame, firing a 2D trigger between two named objects, or sending a
 * named message with integer arguments. Program and the tests build and step the scene once before
 * calling Read.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays typed commands, one a line, as the engine and the player would.
/// </summary>
public static class Commands
{
    public static void Read(TextReader input)
    {
        for (string line; (line = input.ReadLine()) != null;)
        {
            // Three empty words are appended so that words[1] and words[2] always exist; send
            // drops them again by skipping empty words.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Concat(new[] { "", "", "" }).ToArray();
            // Find returns only active objects, so an absent or inactive name gives null and that
            // touch, leave or send line is skipped.
            var target = GameObject.Find(words[1]);
            var other = GameObject.Find(words[2]);
            if (words[0] == "wait")
            {
                // The wait becomes whole frames: wait 0.3 gives 0.3 / 0.02 = 15 steps.
                for (int i = 0; i < Math.Round(double.Parse(words[1]) / Time.deltaTime); i++)
                {
                    Engine.Step();
                }
            }
            else if (words[0] is "key" or "mouse")
            {
                Input.keyDown = words[0] == "key" ? Enum.Parse<KeyCode>(words[1]) : null;
                Input.mouseHeld = words[0] == "mouse";
                // A key line keeps the last mouse position.
                Input.mousePosition = Input.mouseHeld ? new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0) : Input.mousePosition;
                Engine.Step();
                Input.keyDown = null;
                Input.mouseHeld = false;
            }
            else if (words[0] is "touch" or "leave" && target != null && other != null)
            {
                target.SendMessage(words[0] == "touch" ? "OnTriggerEnter2D" : "OnTriggerExit2D", other.GetComponent<Collider2D>());
            }
            else if (words[0] == "send" && target != null)
            {
                // Engine.Call invokes only a method whose parameter count matches the number of
                // ints given.
                target.SendMessage(words[2], words.Skip(3).Where(w => w != "").Select(w => (object)int.Parse(w)).ToArray());
            }
        }
    }
}
