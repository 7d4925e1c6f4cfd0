// The editor's part: the game's scenes, built in code from the project's own classes with the values
// a scene would hold. No art is needed to play, so there is none.
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene as plain objects and components, with fields set the way a saved scene would
/// hold them. Register pairs each name with a build index and a builder, and SceneManager runs the
/// builder when the load happens. The roots are woken only after the builder returns, so Awake sees
/// every field already set. Game puts templates under an inactive Prefabs root and hands them to
/// the scripts through their fields, then lays out the live stations under Canvas. Menu builds
/// nothing.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Registering a name again replaces its earlier entry, so calling Register on every start
        // leaves one entry per name.
        SceneManager.Register("Menu", 0, () => { });
        SceneManager.Register("Game", 1, Game);
        SceneManager.Register("DropdownSample", 2, DropdownSample);
    }

    static GameObject Make(string name, GameObject parent, float x = 0f, float y = 0f)
    {
        var made = new GameObject(name);
        // Passing false keeps the local values, so the position set next is relative to the
        // parent; a null parent makes the object a root.
        made.transform.SetParent(parent?.transform, false);
        made.transform.localPosition = new Vector3(x, y, 0f);
        return made;
    }

    static Text MakeText(string name, GameObject parent, float y)
    {
        return Make(name, parent, 0f, y).AddComponent<Text>();
    }

    static void MakeButton(string name, GameObject parent, float y, Action onClick)
    {
        Make(name, parent, 0f, y).AddComponent<Button>().onClick.AddListener(onClick);
    }

    static GameObject MakeIngredient(string name, GameObject prefabs)
    {
        GameObject ingredient = Make(name, prefabs);
        ingredient.AddComponent<CanvasGroup>();
        ingredient.AddComponent<dragControll>();
        return ingredient;
    }

    static Customer MakeCustomer(string name, GameObject prefabs, List<GameObject> ingredients, GameObject orderPanel, GameObject timeBar)
    {
        Customer customer = Make(name, prefabs).AddComponent<Customer>();
        customer.availableIngredients = ingredients;
        customer.orderPanelPrefab = orderPanel;
        customer.timeBarPrefab = timeBar;
        return customer;
    }

    static void MakePot(string name, GameObject canvas, float x, GameObject ingredient)
    {
        dragControll pot = Make(name, canvas, x, -300f).AddComponent<dragControll>();
        pot.isPot = true;
        pot.ingredientPrefab = ingredient;
    }

    static void Game()
    {
        Make("Main Camera", null).AddComponent<Camera>().gameObject.tag = "MainCamera";
        GameObject audio = Make("AudioManager", null);
        // FindGameObjectWithTag sees only objects active in the hierarchy, so this root has to
        // stay active to be found by its tag.
        audio.tag = "Audio";
        AudioManager audioManager = audio.AddComponent<AudioManager>();
        // The AudioSource here is silent, so a clip of length 5 counts as playing for five
        // unscaled seconds after Play, and during that time show prints "playing grill" beside
        // AudioManager.
        audioManager.SFXSource = audio.AddComponent<AudioSource>();
        // A silent placeholder for the grill sound.
        audioManager.grill = new AudioClip { name = "grill", length = 5f };

        GameObject prefabs = Make("Prefabs", null);
        // The root is made inactive before its children are added, so no template wakes, runs
        // Start or Update, or turns up in Find or FindObjectsOfType. Each template itself stays
        // active, so a copy placed under an active parent is live at once.
        prefabs.SetActive(false);
        GameObject bread = MakeIngredient("bread", prefabs);
        GameObject lettuce = MakeIngredient("lettuce", prefabs);
        GameObject tomato = MakeIngredient("tomato", prefabs);
        GameObject cheese = MakeIngredient("cheese", prefabs);
        GameObject meat = MakeIngredient("meat", prefabs);
        GameObject cookedMeat = MakeIngredient("cookedMeat", prefabs);
        GameObject burnedMeat = MakeIngredient("burnedMeat", prefabs);
        GameObject sandwitch = Make("sandwitch", prefabs);
        sandwitch.AddComponent<Slot>();
        sandwitch.AddComponent<dragControll>();
        sandwitch.AddComponent<CanvasGroup>();
        GameObject orderPanel = Make("OrderPanel", prefabs);
        orderPanel.AddComponent<OrderPanel>();
        orderPanel.AddComponent<GridLayoutGroup>();
        GameObject customerTimeBar = Make("CustomerTimeBar", prefabs);
        customerTimeBar.AddComponent<CustomerTimeBar>();
        Make("CustomerTimer", Make("BlackBar", customerTimeBar)).transform.localScale = new Vector3(0f, 1f, 1f);
        // Customers draw their orders from cooked meat only, with raw and burned meat left out of
        // this list.
        var ingredients = new List<GameObject> { bread, lettuce, tomato, cheese, cookedMeat };
        Customer customer = MakeCustomer("Customer", prefabs, ingredients, orderPanel, customerTimeBar);
        Customer beggar = MakeCustomer("Beggar", prefabs, ingredients, orderPanel, customerTimeBar);
        beggar.isBeggar = true;
        // A placeholder for the beggar's font.
        beggar.pixelLove = new TMP_FontAsset { name = "pixelLove" };

        GameObject canvas = Make("Canvas", null);
        canvas.AddComponent<Canvas>();
        GameObject spawn = Make("CustomerSpawn", canvas, 0f, 200f);
        customerQueue queue = spawn.AddComponent<customerQueue>();
        queue.spawnInterval = 2f;
        queue.customerPrefabs = new List<GameObject> { customer.gameObject, beggar.gameObject };
        // The slots sit at x = 300 * i - 300, that is -300, 0 and 300, relative to CustomerSpawn,
        // which itself is at y 200.
        for (int i = 0; i < 3; i++)
        {
            Make("Slot" + (i + 1), spawn, 300f * i - 300f).AddComponent<CustomerSlots>();
        }
        Make("GamePlay", canvas).AddComponent<gamePlay>().customerSpawn = (RectTransform)spawn.transform;
        // The stations run along y -300 from BreadPot at x -600 to Trash at x 600, and each pot's
        // ingredientPrefab points at the matching template.
        MakePot("BreadPot", canvas, -600f, bread);
        MakePot("LettucePot", canvas, -500f, lettuce);
        MakePot("CheesePot", canvas, -400f, cheese);
        MakePot("MeatPot", canvas, -300f, meat);
        Make("TomatoTray", canvas, -200f, -300f).AddComponent<Tray>().ingredientPrefab = tomato;
        CuttingBoard board = Make("CuttingBoard", canvas, 50f, -300f).AddComponent<CuttingBoard>();
        board.maxSandwiches = 3;
        board.sandwichPrefab = sandwitch;
        Grill grill = Make("Grill", canvas, 350f, -300f).AddComponent<Grill>();
        grill.cookTime = 5f;
        grill.burnTime = 10f;
        grill.rawMeatPrefab = meat;
        grill.cookedMeatPrefab = cookedMeat;
        grill.burnedMeatPrefab = burnedMeat;
        Make("Trash", canvas, 600f, -300f).AddComponent<Trash>();
        GameObject points = Make("Points", canvas, -600f, 450f);
        // The Text sits on the same object as PointManager, so show prints the points text on the
        // Points line.
        points.AddComponent<PointManager>().pointsText = points.AddComponent<Text>();
        timeBar dayBar = Make("DayBar", canvas, 0f, 450f).AddComponent<timeBar>();
        dayBar.bar = Make("Bar", dayBar.gameObject);
        // The bar starts at x scale 0, and show prints its scale whenever it is not 1.
        dayBar.bar.transform.localScale = new Vector3(0f, 1f, 1f);
        dayBar.dayText = MakeText("DayText", dayBar.gameObject, 30f);
        dayBar.time = 60;
        GameObject menuButton = Make("MenuButton", canvas, 600f, 450f);
        DayEnd dayEnd = Make("EndDay", canvas).AddComponent<DayEnd>();
        // This panel stays active, so Find can reach ContinueButton at any time.
        dayEnd.endDayUi = Make("EndDayPanel", dayEnd.gameObject, 0f, 1266f);
        dayEnd.MoneyText = MakeText("MoneyText", dayEnd.endDayUi, 50f);
        dayEnd.dayNumber = MakeText("DayNumber", dayEnd.endDayUi, 100f);
        MakeButton("ContinueButton", dayEnd.endDayUi, -100f, dayEnd.Continue);
        pauseMenu pause = Make("PauseMenu", canvas).AddComponent<pauseMenu>();
        pause.pauseMenuUI = Make("PausePanel", pause.gameObject, 0f, 1254f);
        // Unlike the end-of-day panel, this panel starts inactive, so its three buttons cannot be
        // found or clicked until something activates it.
        pause.pauseMenuUI.SetActive(false);
        MakeButton("ResumeButton", pause.pauseMenuUI, 100f, pause.Resume);
        MakeButton("MainMenuButton", pause.pauseMenuUI, 0f, pause.MainMenu);
        MakeButton("QuitButton", pause.pauseMenuUI, -100f, pause.QuitGame);
        // The listener is bound to the pauseMenu made above, which is why it can be added only
        // after pause exists.
        menuButton.AddComponent<Button>().onClick.AddListener(pause.MenuButton);
    }

    static void DropdownSample()
    {
        DropdownSample sample = Make("DropdownSample", null).AddComponent<DropdownSample>();
        Serialize(sample, "text", Make("Text", null, 0f, 100f).AddComponent<TextMeshProUGUI>());
        Serialize(sample, "dropdownWithoutPlaceholder", Make("DropdownWithoutPlaceholder", null, -150f).AddComponent<TMP_Dropdown>());
        TMP_Dropdown withPlaceholder = Make("DropdownWithPlaceholder", null, 150f).AddComponent<TMP_Dropdown>();
        // A dropdown with a placeholder starts with no selection.
        withPlaceholder.value = -1;
        Serialize(sample, "dropdownWithPlaceholder", withPlaceholder);
        MakeButton("Button", null, -100f, sample.OnButtonClick);
    }

    // What a scene file does for a [SerializeField] private field.
    static void Serialize(object target, string field, object value)
    {
        // With these flags, GetField finds non-public instance fields but not a private field
        // declared in a base class. A name that matches nothing gives null, and SetValue on it
        // then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
