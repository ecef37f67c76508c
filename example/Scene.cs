/*
 * Build clears the shared scene list and creates a fixed set of named objects: a player, a camera
 * rig with pivot and camera, a fading platform, a spike, a checkpoint, a kill zone, a rock, a
 * wall, a death counter and a pause menu. It returns them keyed by name. Play turns one text
 * command into input or trigger events for the first frame, advances one or more 0.02 s frames,
 * and formats a one-line state report. Main builds once and prints that report after each line of
 * standard input.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;

// Does the engine's part: builds the scene and plays a frame for each command.
public static class Scene
{
    public static Dictionary<string, GameObject> Build()
    {
        // Every GameObject adds itself to Engine.scene when constructed. Without this, a second
        // Build would leave the earlier objects receiving frames and being returned by
        // FindObjectOfType.
        Engine.scene.Clear();
        Dictionary<string, GameObject> objects = new();
        // The parent is set before the local position, so x, y, z are offsets from that parent. A
        // repeated name would replace the dictionary entry but leave the older object in the
        // scene.
        GameObject Add(string name, float x, float y, float z, string tag = "Untagged", Transform parent = null)
        {
            GameObject obj = objects[name] = new GameObject { tag = tag };
            obj.transform.parent = parent;
            obj.transform.localPosition = new Vector3(x, y, z);
            return obj;
        }

        GameObject player = Add("player", 0, 1, 0, "Player");
        player.AddComponent<Collider>();
        player.AddComponent<GameRespawn>().threshold = -10;
        player.AddComponent<PlayerManager>();
        player.AddComponent<InputManager>();
        GameObject rig = Add("rig", 0, 0, 0);
        CameraManager cameraManager = rig.AddComponent<CameraManager>();
        // Mask 1 has only bit 0 set. Every object here keeps the default layer 0, and the stub
        // SphereCast tests 1 << layer, so all colliders count.
        cameraManager.collisionLayers = 1;
        cameraManager.cameraPivot = Add("pivot", 0, 1.5f, 0, parent: rig.transform).transform;
        // It is tagged MainCamera so Camera.main finds it. The state report prints its local z,
        // which starts at -3 behind the pivot.
        Add("camera", 0, 0, -3, "MainCamera", cameraManager.cameraPivot).AddComponent<Camera>();
        GameObject platform = Add("platform", 5, 0, 0);
        platform.AddComponent<Collider>();
        platform.AddComponent<Renderer>();
        FadeAndDisableCollider fade = platform.AddComponent<FadeAndDisableCollider>();
        fade.fadeOutDuration = 1;
        fade.respawnDelay = 2;
        fade.fadeInDuration = 1;
        Add("spike", 10, 0, 0, "Spike").AddComponent<Collider>();
        Add("checkpoint", 20, 1, 0, "CheckPoint").AddComponent<Collider>();
        GameObject killzone = Add("killzone", 0, -30, 0);
        killzone.AddComponent<Collider>();
        killzone.AddComponent<DestroyOnCollision>();
        Add("rock", 15, 0, 0, "Destroying").AddComponent<Collider>();
        Add("wall", 0, 0, 50).AddComponent<Collider>();
        GameObject counter = Add("counter", 0, 0, 0);
        // Sets the serialized field as the editor would.
        typeof(DeathCounterScript).GetField("DeathCounterText", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(counter.AddComponent<DeathCounterScript>(), counter.AddComponent<TextMeshProUGUI>());
        Add("menu", 0, 0, 0).AddComponent<PauseMenu>();
        return objects;
    }

    public static void Main()
    {
        Dictionary<string, GameObject> objects = Build();
        // The loop ends at end of input, where ReadLine returns null.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine(Play(objects, line));
        }
    }

    // Runs a command in a frame of 0.02 s (wait in as many as it takes) and tells the state.
    public static string Play(Dictionary<string, GameObject> objects, string command)
    {
        string[] words = command.Split(' ');
        float Number(int index) => float.Parse(words[index]);
        GameObject Named(int index) => objects[words[index]];
        // The events run inside the first frame, after fresh scripts' Awake and Start and before
        // FixedUpdate. wait and any unknown word give no event, and a name missing from the
        // dictionary throws only when the event runs.
        Action events = words[0] switch
        {
            "mouse" => () => (Input.axes["Mouse X"], Input.axes["Mouse Y"]) = (Number(1), Number(2)),
            "key" => () => Input.keysDown.Add(Enum.Parse<KeyCode>(words[1])),
            "move" => () => Named(1).transform.position = new Vector3(Number(2), Number(3), Number(4)),
            // Both get OnTriggerEnter with the other's collider, as the engine's physics sends it.
            "enter" => () =>
            {
                Named(1).SendMessage("OnTriggerEnter", Named(2).GetComponent<Collider>());
                Named(2).SendMessage("OnTriggerEnter", Named(1).GetComponent<Collider>());
            },
            _ => null
        };
        // A wait of t seconds runs Math.Round(t / 0.02) frames, so wait 0.1 gives 5 and wait 1.1
        // gives 55. wait 0 runs none and reports the state unchanged, and every other command runs
        // exactly one frame.
        for (int frames = words[0] == "wait" ? (int)Math.Round(Number(1) / 0.02f) : 1; frames > 0; frames--)
        {
            Engine.Frame(0.02f, events);
            // Events go only into the first frame. Engine.Frame clears keys and axes at its end,
            // so a key press lasts just that frame.
            events = null;
        }
        CameraManager rig = objects["rig"].GetComponent<CameraManager>();
        GameObject platform = objects["platform"];
        return $"player {objects["player"].transform.position} deaths {objects["counter"].GetComponent<TextMeshProUGUI>().text}"
            + $" rig {rig.transform.position} look {rig.lookAngle:F2} pivot {rig.pivotAngle:F2} camera z {objects["camera"].transform.localPosition.z:F2}"
            + $" cursor {Cursor.lockState} paused {PauseMenu.isPaused} platform alpha {platform.GetComponent<Renderer>().materials[0].color.a:F2}"
            + $" collider {platform.GetComponent<Collider>().enabled} rock {Engine.scene.Contains(objects["rock"])}";
    }
}
