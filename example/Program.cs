/*
 * The host that runs the game: it sets the data folder, registers the scene and its prefabs, loads
 * scene 0 and runs the frame loop, turning typed commands into the taps a player makes. Each tap
 * goes through the button or touch area the scene wires it to, and only when that is on screen.
 * The host also stands in for the physics the engine doesn't do: the joints hold their bodies, the
 * car rides on the road under it and flies where the road falls away faster than it falls, landing
 * at the speed of its fall, and loose bodies meet the road once and rest on it. After each command
 * one status line is printed, read from the game's own state and labels; the game's log lines are
 * printed as they come.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    private const string COMMANDS = "play, brake, release, wait SECONDS, pause, resume, home, continue, restart, exit, hit SPEED, touch NAME [with PART], episode N, vehicle N, scores, packets, open, close, ad, player, tab NAME (Store, Character, Settings, Stats, Help, Credits, Exit), sfx, music, randomizer, part NAME next|prev (Body, Face, Hair, Clothes, Hat), name TEXT, help next|prev, click LABEL, sounds, away, quit";

    /// <summary>
    /// The chassis rides this high above the road, on its tires.
    /// </summary>
    private const float RIDE_HEIGHT = 1f;

    private static readonly System.Collections.Generic.HashSet<Tire> tiresOnRoad = new System.Collections.Generic.HashSet<Tire>();
    private static System.Collections.Generic.HashSet<Rigidbody2D> bodiesOnRoad = new System.Collections.Generic.HashSet<Rigidbody2D>();
    private static bool carFlying;

    public static int Main(string[] args)
    {
        string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".driving-game");
        if (args.Length == 2 && args[0] == "--data")
        {
            dataPath = args[1];
        }
        else if (args.Length != 0)
        {
            Console.Error.WriteLine("usage: Example [--data FOLDER]   (the saved game's folder, ~/.driving-game by default)");
            return 2;
        }

        Launch(dataPath);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Command(line))
            {
                return 0;
            }
        }
        Quit();
        return 0;
    }

    /// <summary>
    /// A new play session with its saved game in dataPath: scene 0 loaded and its first frame run.
    /// </summary>
    public static void Launch(string dataPath)
    {
        Host.Reset(dataPath, typeof(GameInit).Assembly);
        Host.SetScreen(1280, 720);
        SceneBuilder.Register();
        Host.Physics = CarPhysics;
        carFlying = false;
        Host.LoadScene(0);
        Step(1);
        Console.WriteLine(Status());
        GuiScreen();
    }

    /// <summary>
    /// Runs one typed command and prints the status line; false after quit.
    /// </summary>
    public static bool Command(string line)
    {
        string[] words = line.Trim().Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        string argument = string.Empty;
        if (words.Length > 1)
        {
            argument = words[1].Trim();
        }

        try
        {
            switch (words[0].ToLowerInvariant())
            {
                case "quit":
                    Quit();
                    return false;
                case "away":
                    Away();
                    break;
                case "play":
                    Press("Play Button", 2f);
                    break;
                case "brake":
                    if (OnScreen("Braking Button"))
                    {
                        UnityEngine.Object.FindObjectOfType<TouchInput>().BrakeDown();
                        Step(1);
                    }
                    break;
                case "release":
                    if (OnScreen("Braking Button"))
                    {
                        UnityEngine.Object.FindObjectOfType<TouchInput>().BrakeUp();
                        Step(1);
                    }
                    break;
                case "wait":
                    float seconds;
                    if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
                    {
                        Console.WriteLine("wait SECONDS");
                        return true;
                    }
                    Wait(seconds);
                    break;
                case "pause":
                    Press("Pause Button", 0);
                    break;
                case "resume":
                    Press("Resume Button", 2f);
                    break;
                case "home":
                    Press("Home Button", 2f);
                    break;
                case "continue":
                    Continue();
                    break;
                case "restart":
                    Press("Restart Button", 2f);
                    break;
                case "exit":
                    Press("Exit Button", 2f);
                    break;
                case "hit":
                    float speed;
                    if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out speed))
                    {
                        Console.WriteLine("hit SPEED");
                        return true;
                    }
                    if (RunOnScreen())
                    {
                        Hit(speed);
                    }
                    break;
                case "touch":
                    if (RunOnScreen())
                    {
                        Touch(argument);
                    }
                    break;
                case "episode":
                    Swipe(UIManagerGame.instance.episodesPanel, argument);
                    break;
                case "vehicle":
                    Swipe(UIManagerGame.instance.vehiclesPanel, argument);
                    break;
                case "scores":
                    Scores();
                    break;
                case "packets":
                    Packets();
                    break;
                case "open":
                    Open();
                    break;
                case "close":
                    if (OnScreen(UIManagerGame.instance.IANotification))
                    {
                        Press("Notification Exit Button", 0);
                    }
                    else
                    {
                        Press("Packets Close Button", 0);
                    }
                    break;
                case "ad":
                    Ad();
                    break;
                case "player":
                    if (Press("Player Button", 0))
                    {
                        TabShown("Character");
                    }
                    break;
                case "tab":
                    Tab(argument);
                    break;
                case "sfx":
                    Switch("SFX Switch");
                    break;
                case "music":
                    Switch("Music Switch");
                    break;
                case "randomizer":
                    Switch("Randomizer Switch");
                    break;
                case "part":
                    Part(argument);
                    break;
                case "name":
                    Name(argument);
                    break;
                case "help":
                    if (Press("Help " + Capitalized(argument) + " Button", 0))
                    {
                        Console.WriteLine("help page " + UIManagerGame.instance.helpPageNumberText.text);
                    }
                    break;
                case "click":
                    Click(argument);
                    break;
                case "sounds":
                    Sounds();
                    break;
                default:
                    Console.WriteLine("commands: " + COMMANDS);
                    return true;
            }
        }
        catch (TargetInvocationException e)
        {
            // what Unity does with an exception thrown in a button's call: logs it and runs the frame
            Debug.LogException(e.InnerException);
            Step(1);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            Step(1);
        }

        Console.WriteLine(Status());
        GuiScreen();
        return true;
    }

    /// <summary>
    /// The end of the session: the game gets OnApplicationQuit.
    /// </summary>
    public static void Quit()
    {
        Host.Broadcast("OnApplicationQuit");
    }

    /// <summary>
    /// The player leaves the app and comes back to it: the game gets OnApplicationPause(true) and
    /// OnApplicationFocus(false), a frame later OnApplicationPause(false) and OnApplicationFocus(true).
    /// </summary>
    private static void Away()
    {
        Host.Broadcast("OnApplicationPause", true);
        Host.Broadcast("OnApplicationFocus", false);
        Step(1);
        Host.Broadcast("OnApplicationPause", false);
        Host.Broadcast("OnApplicationFocus", true);
        Step(1);
    }

    #region Frames

    /// <summary>
    /// Runs frames; the host's physics for the car follows each fixed step (Host.Physics).
    /// </summary>
    public static void Step(int frames)
    {
        Host.Step(frames);
    }

    public static void Wait(float seconds)
    {
        Step(Math.Max(1, (int)Math.Round(seconds / Time.FrameLength)));
    }

    /// <summary>
    /// Runs frames until done says so or seconds of game time passed, giving a web request its
    /// real time (a little for each frame).
    /// </summary>
    private static void WaitUntil(Func<bool> done, float seconds)
    {
        for (float waited = 0; waited < seconds && !done(); waited += Time.FrameLength)
        {
            Step(1);
            Thread.Sleep(2);
        }
    }

    /// <summary>
    /// The host's physics, in place of the engine's joints and collisions, after the fixed step's
    /// gravity and velocities moved the bodies: the car rides on the road or flies, the joints hold
    /// their bodies and the loose bodies meet the road. A kinematic (stopped) car is left as it is.
    /// </summary>
    public static void CarPhysics()
    {
        Car car = Car.instance;
        bool moving = car != null && car.transform.parent != null && !car.GetComponent<Rigidbody2D>().isKinematic;
        if (moving)
        {
            Ride(car);
        }
        System.Collections.Generic.HashSet<Rigidbody2D> held = Hold();
        if (moving)
        {
            TouchRoad(car.transform.parent);
        }
        MeetRoad(held);
    }

    /// <summary>
    /// The root goes where the chassis's rigidbody took the chassis. Above the road the car flies
    /// as it goes; reaching it, it lands, the road meeting its parts at the speed of its fall, and
    /// rides on it, its rise or fall along the road its vertical speed. With no road under it, it
    /// falls.
    /// </summary>
    private static void Ride(Car car)
    {
        Transform root = car.transform.parent;
        Rigidbody2D body = car.GetComponent<Rigidbody2D>();
        float before = root.position.y;
        root.position = root.position + car.transform.localPosition;
        car.transform.localPosition = Vector3.zero;

        float roadHeight;
        GameObject road = RoadUnder(root.position, out roadHeight);
        if (road == null || root.position.y - RIDE_HEIGHT > roadHeight)
        {
            carFlying = true;
            return;
        }
        float fall = -body.velocity.y;
        root.position = new Vector3(root.position.x, roadHeight + RIDE_HEIGHT, root.position.z);
        car.transform.localRotation = Quaternion.identity;
        body.angularVelocity = 0;
        body.velocity = new Vector2(body.velocity.x, (root.position.y - before) / Time.fixedDeltaTime);
        if (carFlying)
        {
            Collide(car, road, fall);
            carFlying = false;
        }
    }

    /// <summary>
    /// Each enabled joint holds its connected body at its anchor, moving with the body it is on;
    /// returns the bodies held.
    /// </summary>
    private static System.Collections.Generic.HashSet<Rigidbody2D> Hold()
    {
        System.Collections.Generic.HashSet<Rigidbody2D> held = new System.Collections.Generic.HashSet<Rigidbody2D>();
        foreach (AnchoredJoint2D joint in UnityEngine.Object.FindObjectsOfType<AnchoredJoint2D>())
        {
            if (!joint.enabled || joint.connectedBody == null)
            {
                continue;
            }
            joint.connectedBody.transform.position = joint.transform.TransformPoint(joint.anchor) - (Vector3)joint.connectedAnchor;
            joint.connectedBody.velocity = joint.GetComponentInParent<Rigidbody2D>().velocity;
            held.Add(joint.connectedBody);
        }
        return held;
    }

    /// <summary>
    /// A loose body (dynamic, held by no joint, not the car) that reaches the road under it gets
    /// OnCollisionEnter2D from that road, once, as the contact begins, and rests on it.
    /// </summary>
    private static void MeetRoad(System.Collections.Generic.HashSet<Rigidbody2D> held)
    {
        System.Collections.Generic.HashSet<Rigidbody2D> resting = new System.Collections.Generic.HashSet<Rigidbody2D>();
        foreach (Rigidbody2D body in UnityEngine.Object.FindObjectsOfType<Rigidbody2D>())
        {
            if (body.isKinematic || held.Contains(body) || body.GetComponent<Car>() != null)
            {
                continue;
            }
            float roadHeight;
            GameObject road = RoadUnder(body.transform.position, out roadHeight);
            if (road == null || body.transform.position.y > roadHeight)
            {
                continue;
            }
            Vector2 velocity = body.velocity;
            body.transform.position = new Vector3(body.transform.position.x, roadHeight, body.transform.position.z);
            body.velocity = Vector2.zero;
            body.angularVelocity = 0;
            resting.Add(body);
            if (!bodiesOnRoad.Contains(body))
            {
                body.SendMessage("OnCollisionEnter2D", new Collision2D(road, -velocity, new ContactPoint2D(body.transform.position)));
            }
        }
        bodiesOnRoad = resting;
    }

    /// <summary>
    /// The tires riding on the road: a tire whose rim comes onto the road under it gets
    /// OnCollisionEnter2D from that road, once, as a contact begins; one that leaves it, none.
    /// </summary>
    private static void TouchRoad(Transform root)
    {
        foreach (Tire tire in root.GetComponentsInChildren<Tire>())
        {
            float roadHeight;
            GameObject road = RoadUnder(tire.transform.position, out roadHeight);
            bool touching = road != null && tire.transform.position.y - tire.GetComponent<CircleCollider2D>().radius - roadHeight < 0.25f;
            if (touching && !tiresOnRoad.Contains(tire))
            {
                tire.SendMessage("OnCollisionEnter2D", new Collision2D(road, Vector2.zero, new ContactPoint2D(tire.transform.position)));
            }
            if (touching)
            {
                tiresOnRoad.Add(tire);
            }
            else
            {
                tiresOnRoad.Remove(tire);
            }
        }
    }

    private static GameObject RoadUnder(Vector3 position, out float height)
    {
        foreach (RaycastHit2D hit in Physics2D.RaycastAll(new Vector2(position.x, position.y + 1000), Vector2.down))
        {
            if (hit.collider.CompareTag("terrain"))
            {
                height = hit.point.y;
                return hit.collider.gameObject;
            }
        }
        height = 0;
        return null;
    }

    /// <summary>
    /// The road meets the car's parts at speed: each solid collider still on the car gets
    /// OnCollisionEnter2D from the terrain, and each wheel well from its tire, which strikes it
    /// when the suspension bottoms out.
    /// </summary>
    private static void Collide(Car car, GameObject road, float speed)
    {
        foreach (Collider2D collider in car.transform.root.GetComponentsInChildren<Collider2D>())
        {
            if (!collider.enabled || collider.isTrigger)
            {
                continue;
            }
            GameObject other = road;
            TireBreaker wheelWell = collider.GetComponent<TireBreaker>();
            if (wheelWell != null)
            {
                other = wheelWell.tire;
            }
            collider.SendMessage("OnCollisionEnter2D", new Collision2D(other, new Vector2(0, speed), new ContactPoint2D(collider.transform.position)));
        }
    }

    #endregion

    #region Commands

    /// <summary>
    /// The screen panel shown: the one that the menu animator's last screen trigger names, as its
    /// clips would bring it in (none before the first).
    /// </summary>
    private static Transform Shown()
    {
        Transform shown = null;
        foreach (string trigger in AnimationManager.instance.animMenu.Triggers)
        {
            if (SceneBuilder.Screens.ContainsKey(trigger))
            {
                shown = SceneBuilder.Screens[trigger];
            }
        }
        return shown;
    }

    /// <summary>
    /// Whether the object is on screen: active, on the panel shown.
    /// </summary>
    private static bool OnScreen(GameObject go)
    {
        Transform shown = Shown();
        return go != null && go.activeInHierarchy && shown != null && go.transform.IsChildOf(shown);
    }

    private static bool OnScreen(string name)
    {
        if (!OnScreen(GameObject.Find(name)))
        {
            Console.WriteLine(name + " is not on screen");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Whether the run, where the car meets the road and what lies on it, is on screen: behind the
    /// HUD, and behind the game over screen while the wreck rolls on.
    /// </summary>
    private static bool RunOnScreen()
    {
        Transform shown = Shown();
        if (shown == null || (shown != SceneBuilder.Screens["Off"] && shown != SceneBuilder.Screens["Gameover"]))
        {
            Console.WriteLine("the run is not on screen");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Taps the named button if it is on screen and enabled, then runs the frames for seconds.
    /// </summary>
    private static bool Press(string name, float seconds)
    {
        return Press(GameObject.Find(name), name, seconds);
    }

    private static bool Press(GameObject go, string name, float seconds)
    {
        if (!OnScreen(go) || go.GetComponent<Button>() == null)
        {
            Console.WriteLine(name + " is not on screen");
            return false;
        }
        if (!go.GetComponent<Button>().interactable)
        {
            Console.WriteLine(name + " is disabled");
            return false;
        }
        go.GetComponent<Button>().onClick.Invoke();
        if (seconds > 0)
        {
            Wait(seconds);
        }
        else
        {
            Step(1);
        }
        return true;
    }

    private static void Hit(float speed)
    {
        float roadHeight;
        GameObject road = null;
        if (Car.instance != null)
        {
            road = RoadUnder(Car.instance.transform.position, out roadHeight);
        }
        if (road == null)
        {
            Console.WriteLine("no car on a road");
            return;
        }
        Collide(Car.instance, road, speed);
        Wait(0.25f);
    }

    /// <summary>
    /// The car's body meets the named object (a clone's name is enough) as the physics would
    /// deliver it: a trigger gets OnTriggerEnter2D with the part's collider, a solid object its
    /// OnCollisionEnter2D at the car's speed, each then OnTrigger/OnCollisionStay2D and, a frame
    /// later, as the part passes on, Exit. "NAME with PART" has that part of the car (e.g. Prize
    /// Magnet), or else the scene's object of that name (e.g. Water), meet it instead, and prints
    /// how far the object is from the part then.
    /// </summary>
    private static void Touch(string argument)
    {
        string[] words = argument.Split(new string[] { " with " }, 2, StringSplitOptions.None);
        string name = words[0].Trim();
        string part = "Body";
        if (words.Length > 1)
        {
            part = words[1].Trim();
        }
        GameObject target = Find(name);
        if (target == null || Car.instance == null)
        {
            Console.WriteLine("no " + name + " in the scene");
            return;
        }
        Transform carPart = Car.instance.transform.FindChild(part);
        if (carPart == null)
        {
            carPart = Car.instance.transform.root.FindChild(part);
        }
        if (carPart == null)
        {
            GameObject sceneObject = Find(part);
            if (sceneObject != null)
            {
                carPart = sceneObject.transform;
            }
        }
        if (carPart == null)
        {
            Console.WriteLine("no " + part + " on the car");
            return;
        }
        Collider2D partCollider = carPart.GetComponent<Collider2D>();
        Collider2D targetCollider = target.GetComponentInChildren<Collider2D>();
        if (partCollider == null)
        {
            Console.WriteLine("no collider on " + part);
            return;
        }
        if (targetCollider == null)
        {
            Console.WriteLine("no collider on " + name);
            return;
        }
        if (!partCollider.enabled || !targetCollider.enabled)
        {
            Console.WriteLine("the collider of " + name + " or " + part + " is off");
            return;
        }

        string contact = "Trigger";
        object other = partCollider;
        if (!partCollider.isTrigger && !targetCollider.isTrigger)
        {
            // the contact comes from the part's rigidbody, at its speed less the object's
            Rigidbody2D body = carPart.GetComponentInParent<Rigidbody2D>();
            Rigidbody2D struck = targetCollider.GetComponentInParent<Rigidbody2D>();
            GameObject mover = carPart.gameObject;
            Vector2 speed = Vector2.zero;
            if (body != null)
            {
                mover = body.gameObject;
                speed = body.velocity;
            }
            if (struck != null)
            {
                speed -= struck.velocity;
            }
            contact = "Collision";
            other = new Collision2D(mover, speed, new ContactPoint2D(carPart.position));
        }
        targetCollider.SendMessage("On" + contact + "Enter2D", other);
        targetCollider.SendMessage("On" + contact + "Stay2D", other);
        Step(1);
        if (targetCollider != null)
        {
            targetCollider.SendMessage("On" + contact + "Exit2D", other);
        }
        Met(name);
        if (words.Length > 1)
        {
            Console.WriteLine(name + " is " + Vector3.Distance(target.transform.position, carPart.position).ToString("0.0", CultureInfo.InvariantCulture) + " from " + part);
        }
    }

    /// <summary>
    /// Prints what a meeting left: the car's velocity and its parts' health,
    /// and how many objects of the name (or copies of one) are in the scene and the first one's
    /// scale.
    /// </summary>
    private static void Met(string name)
    {
        Vector2 velocity = Car.instance.GetComponent<Rigidbody2D>().velocity;
        string met = "car velocity " + velocity.x.ToString("0.0", CultureInfo.InvariantCulture) + ", " + velocity.y.ToString("0.0", CultureInfo.InvariantCulture) + ", parts";
        foreach (CarPartsBreaker part in Car.instance.GetComponentsInChildren<CarPartsBreaker>())
        {
            met += " " + part.name + " " + part.Health.ToString("0", CultureInfo.InvariantCulture);
        }
        foreach (TireBreaker wheel in Car.instance.GetComponentsInChildren<TireBreaker>())
        {
            met += " " + wheel.name + " " + wheel.Health.ToString("0", CultureInfo.InvariantCulture);
        }
        string last = name.Substring(name.LastIndexOf('/') + 1);
        Transform[] named = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == last || t.name == last + "(Clone)").ToArray();
        met += " | " + name + ": " + named.Length + " in the scene";
        if (named.Length > 0)
        {
            met += ", scale " + named[0].localScale.x.ToString("0.00", CultureInfo.InvariantCulture);
        }
        Console.WriteLine(met);
    }

    /// <summary>
    /// The active object of that name, or else a copy the game made of one (NAME(Clone)).
    /// </summary>
    private static GameObject Find(string name)
    {
        GameObject found = GameObject.Find(name);
        if (found == null)
        {
            found = GameObject.Find(name + "(Clone)");
        }
        return found;
    }

    /// <summary>
    /// Drags the menu's content until partition N sits on the center marker, and lets go.
    /// </summary>
    private static void Swipe(GameObject panel, string argument)
    {
        SwipeScrollSnapMenu menu = panel.GetComponent<SwipeScrollSnapMenu>();
        int n;
        if (!int.TryParse(argument, NumberStyles.None, CultureInfo.InvariantCulture, out n) || n >= menu.partitions.Length)
        {
            Console.WriteLine("a partition from 0 (random) to " + (menu.partitions.Length - 1));
            return;
        }
        if (!OnScreen(panel))
        {
            Console.WriteLine(panel.name + " is not on screen");
            return;
        }
        menu.startDrag();
        menu.content.anchoredPosition = new Vector2(menu.content.anchoredPosition.x, -menu.partitions[n].anchoredPosition.y);
        Step(1);
        menu.EndDrag();
        Wait(0.5f);
        Console.WriteLine(Choice(menu.partitions[n]));
    }

    /// <summary>
    /// What a partition's select button shows: locked or not, its level and progress.
    /// </summary>
    private static string Choice(Transform partition)
    {
        if (partition.GetComponent<SelectButton>() == null)
        {
            return partition.name + ": random pick";
        }
        string name = partition.name;
        if (partition.FindChild("Name Text") != null)
        {
            name = Label(partition, "Name Text");
        }
        string locked = "unlocked";
        if (partition.FindChild("Lock Icon").gameObject.activeSelf)
        {
            locked = "locked";
        }
        return name + ": " + locked + ", level " + Label(partition, "Level Count Text") + ", progress " + Label(partition, "Progress Bar Text");
    }

    /// <summary>
    /// Taps the selected episode's button, waits for its hall of fame and prints it.
    /// </summary>
    private static void Scores()
    {
        SwipeScrollSnapMenu menu = UIManagerGame.instance.episodesPanel.GetComponent<SwipeScrollSnapMenu>();
        string before = HallOfFame();
        GameObject selected = menu.partitions[GameManager.SelectedEpisodeIndex + 1].gameObject;
        if (Press(selected, selected.name, 0))
        {
            WaitUntil(delegate { return HallOfFame() != before; }, 5f);
            Console.WriteLine(HallOfFame());
        }
    }

    /// <summary>
    /// Taps to continue on the game-over screen, waits for the results to count up and the hall
    /// of fame to come back, and prints both.
    /// </summary>
    private static void Continue()
    {
        string before = HallOfFame();
        if (Press("Tap To Continue Button", 0))
        {
            WaitUntil(delegate { return !UIManagerGame.playResultAnimation && HallOfFame() != before; }, 10f);
            Transform results = UIManagerGame.instance.resultPanel.transform;
            Console.WriteLine("results: " + Label(results, "Header Text")
                + ", last " + Label(results, "Last Score Count")
                + ", best " + Label(results, "Best Score Count") + " (" + Label(results, "Best Score Text") + ")"
                + ", flips " + Label(results, "Bonus Spot/Flipbonus/Count")
                + ", trip " + Label(results, "Bonus Spot/Tripbonus/Count")
                + ", level " + Label(results, "Level Count Text")
                + ", progress " + Label(results, "Progress Bar Text"));
            Console.WriteLine(HallOfFame());
        }
    }

    /// <summary>
    /// Taps the packets button and prints what it opened: the packet screen, or the tab the game
    /// showed instead.
    /// </summary>
    private static void Packets()
    {
        if (Press("Packets Button", 0))
        {
            GameObject packet = UIManagerGame.instance.packetButton;
            if (OnScreen(packet))
            {
                Console.WriteLine("packet screen: " + packet.GetComponent<PacketButton>().packetsCountText.text + " packets to open");
            }
            else
            {
                TabShown("Store");
            }
        }
    }

    /// <summary>
    /// Taps the ad button and prints the notification that the reward shows, and its items.
    /// </summary>
    private static void Ad()
    {
        InAppNotification notification = UIManagerGame.instance.IANotification.GetComponent<InAppNotification>();
        if (Press("Ad Button", 0) && OnScreen(notification.gameObject))
        {
            string items = string.Empty;
            foreach (Transform item in notification.itemSpot)
            {
                items += " " + item.name + ";";
            }
            Console.WriteLine("notification: " + notification.descriptionText.text.Replace("\n", " ") + " | items:" + items);
        }
    }

    /// <summary>
    /// Taps the packet and prints what the newest content card shows.
    /// </summary>
    private static void Open()
    {
        int before = UnityEngine.Object.FindObjectsOfType<PacketContent>().Length;
        if (Press("Packet Button", 0))
        {
            PacketContent[] cards = UnityEngine.Object.FindObjectsOfType<PacketContent>();
            if (cards.Length > before)
            {
                PacketContent card = cards[cards.Length - 1];
                Console.WriteLine("packet: " + card.headerText.text + " " + card.progressBarText.text + " " + card.upgradeText.text);
            }
        }
    }

    /// <summary>
    /// Taps the tab's button, opening the settings panel with its button first when it is closed.
    /// </summary>
    private static void Tab(string name)
    {
        if (!OnScreen(UIManagerGame.instance.settingsPanel) && !Press("Settings Button", 0))
        {
            return;
        }
        if (Press(Capitalized(name) + " Tab Button", 0))
        {
            TabShown(name);
        }
    }

    /// <summary>
    /// Prints the tabs shown and the cameras, and what the tab shows: the stats with the Play Games
    /// switch and the player level, the version label, the NPC drivers beside the character.
    /// </summary>
    private static void TabShown(string name)
    {
        UIManagerGame ui = UIManagerGame.instance;
        string shown = "tabs shown:";
        foreach (GameObject tab in ui.tabs)
        {
            if (tab.activeInHierarchy)
            {
                shown += " " + tab.name;
            }
        }
        Camera character = CharacterSettings.instance.camera;
        Console.WriteLine(shown + " | main camera " + OnOff(ui.mainCamera.enabled) + ", character camera " + OnOff(character.enabled)
            + " (size " + character.orthographicSize.ToString(CultureInfo.InvariantCulture) + ")");
        if (Capitalized(name) == "Stats")
        {
            StatsPanel stats = UnityEngine.Object.FindObjectOfType<StatsPanel>();
            Console.WriteLine("stats: driven " + stats.DistanceDrivenText.text + " m, jumped " + stats.DistanceJumpedText.text
                + " m, flips " + stats.FlipsText.text + ", opened boxes " + stats.OpenedBoxesText.text
                + ", longest jump " + stats.LongestJumpText.text + " m, play time " + stats.TotalPlayTimeText.text);
            Console.WriteLine("play games: " + OnOff(GameObject.Find("Play Games Panel/Switch On").GetComponent<Image>().enabled)
                + ", player level " + GameObject.Find("Level Panel/Level Text").GetComponent<Text>().text);
        }
        if (Capitalized(name) == "Settings")
        {
            Console.WriteLine("switches: sfx " + OnOff(GameObject.Find("SFX Switch/Switch On").GetComponent<Image>().enabled)
                + ", music " + OnOff(GameObject.Find("Music Switch/Switch On").GetComponent<Image>().enabled)
                + " | version label: " + GameObject.Find("Version Text").GetComponent<Text>().text);
        }
        if (Capitalized(name) == "Character")
        {
            Console.WriteLine("character:" + Dress(GameObject.Find("Player Character/Animator").transform)
                + " | name: " + GameObject.Find("Name Input").GetComponent<InputField>().text);
            foreach (NPCCharacterSettings npc in UnityEngine.Object.FindObjectsOfType<NPCCharacterSettings>())
            {
                Console.WriteLine("NPC:" + Dress(npc.transform));
            }
        }
    }

    private static string OnOff(bool on)
    {
        if (on)
        {
            return "on";
        }
        return "off";
    }

    private static string Dress(Transform character)
    {
        string parts = string.Empty;
        foreach (SpriteRenderer part in character.GetComponentsInChildren<SpriteRenderer>())
        {
            parts += " " + part.sprite.name + ";";
        }
        return parts;
    }

    /// <summary>
    /// Taps a switch and prints whether it shows on.
    /// </summary>
    private static void Switch(string name)
    {
        if (Press(name, 0))
        {
            string on = "off";
            if (GameObject.Find(name + "/Switch On").GetComponent<Image>().enabled)
            {
                on = "on";
            }
            Console.WriteLine(name + ": " + on);
        }
    }

    /// <summary>
    /// Taps a character part's next or previous button and prints the character's sprites.
    /// </summary>
    private static void Part(string argument)
    {
        string[] words = argument.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length != 2)
        {
            Console.WriteLine("part NAME next|prev");
            return;
        }
        if (Press(Capitalized(words[0]) + " " + Capitalized(words[1]) + " Button", 0))
        {
            string parts = "character:";
            foreach (SpriteRenderer part in GameObject.Find("Player Character/Animator").GetComponentsInChildren<SpriteRenderer>())
            {
                parts += " " + part.sprite.name + ";";
            }
            Console.WriteLine(parts);
        }
    }

    /// <summary>
    /// Types the name into the name field (which shows its save button, as the field's edit call
    /// in the scene would) and taps save.
    /// </summary>
    private static void Name(string text)
    {
        GameObject field = GameObject.Find("Name Input");
        if (!OnScreen(field))
        {
            Console.WriteLine("Name Input is not on screen");
            return;
        }
        field.GetComponent<InputField>().text = text;
        field.transform.parent.GetComponent<PlayerName>().SaveButton.gameObject.SetActive(true);
        Press("Save Name Button", 0);
        Console.WriteLine("name: " + field.GetComponent<InputField>().text);
    }

    /// <summary>
    /// Clicks the OnGUI button with that label (the error screen's Close) if the last frame drew it;
    /// the frame after the click draws what is left.
    /// </summary>
    private static void Click(string label)
    {
        if (!Host.GUITexts.Contains(label))
        {
            Console.WriteLine(label + " is not on screen");
            return;
        }
        Host.GUIClick = label;
        Step(2);
    }

    /// <summary>
    /// Prints the sound events playing (with their parameters) and the one-shots played so far.
    /// </summary>
    private static void Sounds()
    {
        string playing = "sounds playing:";
        foreach (FMOD.Studio.EventInstance sound in FMOD_StudioSystem.instance.events)
        {
            FMOD.Studio.PLAYBACK_STATE state;
            sound.getPlaybackState(out state);
            if (state == FMOD.Studio.PLAYBACK_STATE.PLAYING && !sound.paused && !sound.released)
            {
                playing += " " + sound.path;
                foreach (System.Collections.Generic.KeyValuePair<string, FMOD.Studio.ParameterInstance> parameter in sound.Parameters)
                {
                    float value;
                    parameter.Value.getValue(out value);
                    playing += " " + parameter.Key + "=" + value.ToString("F2", CultureInfo.InvariantCulture);
                }
                playing += ";";
            }
        }
        Console.WriteLine(playing);
        Console.WriteLine("one-shots: " + string.Join(", ", FMOD_StudioSystem.instance.oneShots));
    }

    #endregion

    #region Status

    /// <summary>
    /// One line read from the game's state and labels.
    /// </summary>
    public static string Status()
    {
        UIManagerGame ui = UIManagerGame.instance;
        string state = GameManager.currentUIState.ToString();
        if (GameManager.IsDead)
        {
            state += ", game over";
        }
        if (Time.timeScale == 0)
        {
            state += ", paused";
        }
        string episode = GameInfo.SelectedEpisode.Name;
        if (GameManager.SelectedEpisodeIndex == -1)
        {
            episode += " (random pick)";
        }
        string vehicle = GameInfo.SelectedVehicle.Name;
        if (GameManager.SelectedVehicleIndex == -1)
        {
            vehicle += " (random pick)";
        }
        string trip = "-";
        if (MeterTrip.instance != null)
        {
            trip = MeterTrip.instance.GetComponent<Text>().text;
        }
        string play = "off";
        if (ui.playButton.interactable)
        {
            play = "on";
        }

        string boosters = string.Empty;
        foreach (Transform icon in ui.boostersPanel)
        {
            boosters += " " + icon.GetComponentInChildren<Image>().sprite.name;
        }
        if (boosters != string.Empty)
        {
            boosters = " | boosters" + boosters;
        }

        string backgrounds = string.Empty;
        ParallaxObject hills = UnityEngine.Object.FindObjectOfType<ParallaxObject>();
        if (hills != null)
        {
            backgrounds = " | camera x " + GameObject.Find("Main Camera").transform.position.x.ToString("0", CultureInfo.InvariantCulture)
                + ", hills x " + hills.transform.position.x.ToString("0", CultureInfo.InvariantCulture);
        }

        return "[" + state + "] episode " + episode + ", vehicle " + vehicle + ", play button " + play
            + " | trip " + trip + " m | health " + ui.healthText.text + boosters
            + " | packs " + PlayerProgression.PacketCount + " (" + ui.totalPacks.text + "; " + ui.clockText.text.Replace("\n", " ") + ")"
            + " | best " + GameInfo.SelectedEpisode.BestScore + " m" + backgrounds;
    }

    /// <summary>
    /// Prints what the game's OnGUI drew in the last frame (the error screen), if anything.
    /// </summary>
    private static void GuiScreen()
    {
        if (Host.GUITexts.Count > 0)
        {
            Console.WriteLine("on screen: " + string.Join(" | ", Host.GUITexts).Replace("\n", " "));
        }
    }

    /// <summary>
    /// The hall of fame's rows that are showing, read from their labels.
    /// </summary>
    private static string HallOfFame()
    {
        string rows = "hall of fame:";
        foreach (HallOfFameItem row in UnityEngine.Object.FindObjectOfType<HallOfFamePanel>().Rankings)
        {
            if (row.gameObject.activeInHierarchy && Label(row.transform, "Rank Text") != string.Empty)
            {
                rows += " " + Label(row.transform, "Rank Text") + ". " + Label(row.transform, "Name Text") + " " + Label(row.transform, "Score Text");
                if (row.IsCurrentPlayer)
                {
                    rows += " (you)";
                }
                rows += ";";
            }
        }
        return rows;
    }

    private static string Label(Transform parent, string path)
    {
        return parent.FindChild(path).GetComponent<Text>().text;
    }

    private static string Capitalized(string word)
    {
        if (word.Length == 0)
        {
            return word;
        }
        return word.Substring(0, 1).ToUpperInvariant() + word.Substring(1).ToLowerInvariant();
    }

    #endregion
}
