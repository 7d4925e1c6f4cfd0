/*
 * Plays the sandwich-shop game scene through the Play helper and checks the outcome: each test
 * calls Start, then drags objects, waits seconds of game time or presses keys, and asserts on
 * hierarchy, UI text, PlayerPrefs and time scale. Start resets the state that outlives a scene
 * load, such as the saved prefs file, the random seed, Time.timeScale and the static pause flag.
 * Because of that reset, each test can begin from the same first day with the same customers. The
 * Get, TextOf, Customers, Order and Board helpers look objects up again on each call, so a
 * destroyed or rebuilt object is never read from a stale reference.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Deletes the prefs file before setting Day, so a day set here survives the reset. The fixed
    /// seed 14 keeps the customer orders repeatable, and CustomersArriveAtTheSlotsWithOrders
    /// depends on that. Setting the time scale and pause flag back means a test that stopped while
    /// paused cannot leave the next one frozen.
    /// </summary>
    static void Start(string scene = "Game", int day = 0)
    {
        File.Delete("PlayerPrefs.txt");
        if (day > 0)
        {
            PlayerPrefs.SetInt("Day", day);
        }
        UnityEngine.Random.InitState(14);
        Time.timeScale = 1f;
        pauseMenu.GameIsPause = false;
        Play.Start(scene);
    }

    static GameObject Get(string name)
    {
        return Play.Find(name);
    }

    static string TextOf(string name)
    {
        return Get(name).GetComponent<Text>().text;
    }

    static Customer[] Customers()
    {
        return UnityEngine.Object.FindObjectsOfType<Customer>();
    }

    /// <summary>
    /// Returns the names of the order panel's children in hierarchy order, so the first and last
    /// entries are the two bread ends of the order.
    /// </summary>
    static string[] Order(Customer customer)
    {
        return customer.transform.Find("OrderPanel(Clone)").Cast<Transform>().Select(t => t.name).ToArray();
    }

    static Transform Board()
    {
        return Get("CuttingBoard").transform;
    }

    [Fact]
    public void CustomersArriveAtTheSlotsWithOrders()
    {
        // Captures console output so the queue's slot message can be searched after 12 seconds, by
        // which time three customers stand at x -300, 0 and 300.
        var log = new StringWriter();
        Console.SetOut(log);
        Start();
        Play.Wait(12f);
        Assert.Contains("Added to queuePositionList: Slot3", log.ToString());
        Assert.Equal(new[] { -300f, 0f, 300f }, Customers().Select(c => c.transform.position.x).OrderBy(x => x));
        foreach (Customer customer in Customers())
        {
            Assert.Equal(236f, customer.transform.Find("OrderPanel(Clone)").localPosition.y);
            Assert.Equal(-45f, customer.transform.Find("CustomerTimeBar(Clone)").localPosition.y);
            string[] order = Order(customer);
            if (!customer.isBeggar)
            {
                // A length of 3 to 5 with bread at both ends leaves one to three fillings between
                // the breads.
                Assert.InRange(order.Length, 3, 5);
                Assert.Equal("bread", order.First());
                Assert.Equal("bread", order.Last());
            }
        }
        // With this seed one order reaches the most, 3 between the breads.
        Assert.Contains(Customers(), c => !c.isBeggar && Order(c).Length == 5);
    }

    [Fact]
    public void WalkingCustomerIsIgnoredAndServingTheBeggarSlowsTheQueue()
    {
        // After only 1 second the first customer is still walking, so the drop is refused and the
        // sandwich snaps back to its exact board position.
        Start();
        Play.Wait(1f);
        Play.Drag(Get("BreadPot"), Board().gameObject);
        GameObject sandwich = Board().GetChild(0).gameObject;
        Vector3 onBoard = sandwich.transform.position;
        Play.Drag(sandwich, Customers()[0].gameObject);
        Assert.Equal(Board(), sandwich.transform.parent);
        Assert.Equal(onBoard, sandwich.transform.position);

        Play.Wait(11f);
        Customer beggar = Customers().Single(c => c.isBeggar);
        Assert.Equal("Please Sir, Anything Will Do", beggar.transform.Find("OrderPanel(Clone)/BeggarMessage").GetComponent<TextMeshProUGUI>().text);
        Play.Drag(sandwich, beggar.gameObject);
        // Once the beggar is served, the queue's spawn interval is expected to read 5.
        Assert.Equal(5f, Get("CustomerSpawn").GetComponent<customerQueue>().spawnInterval);
    }

    [Fact]
    public void PotsGiveCopiesAndTheTrayGivesOne()
    {
        // Dragging from a pot leaves the pot where it was and puts a new sandwich on the board,
        // whose first child is bread.
        Start();
        Vector3 pot = Get("BreadPot").transform.position;
        Play.Drag(Get("BreadPot"), Board().gameObject);
        Assert.Equal(pot, Get("BreadPot").transform.position);
        Transform sandwich = Board().GetChild(0);
        Assert.Equal("bread", sandwich.GetChild(0).name);

        // Dragging from the tray onto nothing creates a single tomato at the tray's position,
        // which can then be dropped onto the sandwich.
        Play.Drag(Get("TomatoTray"), null);
        GameObject tomato = Get("tomato");
        Assert.Equal(Get("TomatoTray").transform.position, tomato.transform.position);
        Play.Drag(tomato, sandwich.gameObject);
        Assert.Equal(sandwich, tomato.transform.parent);
    }

    [Fact]
    public void IngredientsStackAndMoveAndAnEmptySandwichFreesItsPlace()
    {
        // Lettuce is stacked first, then the cheese is moved off the second sandwich, so the first
        // sandwich reads bread, lettuce, cheese in drop order.
        Start();
        Play.Drag(Get("BreadPot"), Board().gameObject);
        Play.Drag(Get("CheesePot"), Board().gameObject);
        Transform first = Board().GetChild(0);
        Transform second = Board().GetChild(1);
        Play.Drag(Get("LettucePot"), first.gameObject);
        Play.Drag(second.GetChild(0).gameObject, first.gameObject);
        // The short wait lets the emptied second sandwich be destroyed, so Unity's overloaded
        // equality reports it as null. The board then has room for two new breads and holds 3
        // again.
        Play.Wait(0.1f);
        Assert.Equal(new[] { "bread", "lettuce", "cheese" }, first.Cast<Transform>().Select(t => t.name));
        Assert.True(second.gameObject == null);
        Play.Drag(Get("BreadPot"), Board().gameObject);
        Play.Drag(Get("BreadPot"), Board().gameObject);
        Assert.Equal(3, Board().childCount);
    }

    [Fact]
    public void BoardTurnsAwayRawMeatFinishedSandwichesAndAFourth()
    {
        // Raw meat is refused by the board. Dropping a sandwich back onto the board adds nothing,
        // and the loop tries for a fourth sandwich while the count stays capped at 3.
        Start();
        Play.Drag(Get("MeatPot"), Board().gameObject);
        Assert.Equal(0, Board().childCount);
        Play.Drag(Get("BreadPot"), Board().gameObject);
        Play.Drag(Board().GetChild(0).gameObject, Board().gameObject);
        Assert.Equal(1, Board().childCount);
        for (int i = 0; i < 3; i++)
        {
            Play.Drag(Get("BreadPot"), Board().gameObject);
        }
        Assert.Equal(3, Board().childCount);
    }

    [Fact]
    public void MeatCooksThenBurnsWithTheGrillSound()
    {
        // Meat on the grill starts the grill sound, turns cooked after about 5 seconds and burned
        // after 10, and the sound has stopped by then.
        Start();
        AudioSource sound = Get("AudioManager").GetComponent<AudioSource>();
        Transform grill = Get("Grill").transform;
        Play.Drag(Get("MeatPot"), grill.gameObject);
        Assert.Equal("meat", grill.GetChild(0).name);
        Assert.True(sound.isPlaying);
        Play.Wait(5.1f);
        Assert.Equal("cookedMeat", grill.GetChild(0).name);
        Play.Wait(5f);
        Assert.Equal("burnedMeat", grill.GetChild(0).name);
        Assert.False(sound.isPlaying);
    }

    [Fact]
    public void GrillRefusesASecondMeatAndMeatTakenOffStaysRaw()
    {
        // The second meat is refused. The first is taken off after 2 seconds, and 10 more seconds
        // later it is still raw and the grill is empty.
        Start();
        Transform grill = Get("Grill").transform;
        Play.Drag(Get("MeatPot"), grill.gameObject);
        Play.Drag(Get("MeatPot"), grill.gameObject);
        Assert.Equal(1, grill.childCount);
        GameObject meat = grill.GetChild(0).gameObject;
        Play.Drag(Get("BreadPot"), Board().gameObject);
        Play.Wait(2f);
        Play.Drag(meat, Board().GetChild(0).gameObject);
        Assert.False(Get("AudioManager").GetComponent<AudioSource>().isPlaying);
        Play.Wait(10f);
        Assert.Equal("meat", meat.name);
        Assert.Equal(0, grill.childCount);
    }

    [Fact]
    public void ServedCustomerPaysPerOrderedIngredientAndLeaves()
    {
        Start();
        Play.Wait(12f);
        Customer customer = Customers().First(c => !c.isBeggar);
        // Counts each entry of bread, lettuce, bread that appears in the order. For bread, tomato,
        // bread the result is 2, since bread matches twice and lettuce not at all. That is the
        // payment expected for this sandwich.
        int expected = new[] { "bread", "lettuce", "bread" }.Count(Order(customer).Contains);
        Play.Drag(Get("BreadPot"), Board().gameObject);
        GameObject sandwich = Board().GetChild(0).gameObject;
        Play.Drag(Get("LettucePot"), sandwich);
        Play.Drag(Get("BreadPot"), sandwich);
        Play.Drag(Get("BreadPot"), Board().gameObject);
        GameObject second = Board().GetChild(1).gameObject;
        // The slot is found by the customer's x before the customer is destroyed, so that it can
        // be checked as freed afterwards.
        CustomerSlots slot = UnityEngine.Object.FindObjectsOfType<CustomerSlots>().Single(s => s.transform.position.x == customer.transform.position.x);
        Play.Drag(sandwich, customer.gameObject);
        Assert.Equal("$ " + expected, TextOf("Points"));
        // A leaving customer is not paid again.
        Play.Drag(second, customer.gameObject);
        Assert.Equal("$ " + expected, TextOf("Points"));
        // After about 3 seconds of leaving the customer is gone, the slot is empty and the queue
        // counts 2.
        Play.Wait(3.05f);
        Assert.True(customer == null);
        Assert.False(slot.IsFilled());
        Assert.Equal(2, Get("CustomerSpawn").GetComponent<customerQueue>().customerCount);
    }

    [Fact]
    public void UnservedCustomerLeavesAfterTwentySeconds()
    {
        Start();
        // The first customer is still present at 25 seconds and gone by 30, and nothing has been
        // paid.
        Play.Wait(7f);
        Customer first = Customers()[0];
        Play.Wait(18f);
        Assert.True(first != null);
        Play.Wait(5f);
        Assert.True(first == null);
        Assert.Equal("$ 0", TextOf("Points"));
    }

    [Fact]
    public void TrashDestroysAndFreesTheBoard()
    {
        // Three sandwiches fill the board. Trashing one destroys it and lets a new bread fit,
        // which brings the count back to 3, and a loose tomato is trashed the same way.
        Start();
        for (int i = 0; i < 3; i++)
        {
            Play.Drag(Get("BreadPot"), Board().gameObject);
        }
        GameObject sandwich = Board().GetChild(0).gameObject;
        Play.Drag(sandwich, Get("Trash"));
        Assert.True(sandwich == null);
        Play.Drag(Get("BreadPot"), Board().gameObject);
        Assert.Equal(3, Board().childCount);
        Play.Drag(Get("TomatoTray"), null);
        GameObject tomato = Get("tomato");
        Play.Drag(tomato, Get("Trash"));
        Assert.True(tomato == null);
    }

    [Fact]
    public void DayEndsAfterTheLastCustomerAndContinueStartsTheNext()
    {
        // At 61 seconds spawning has stopped, but customers remain and the end panel, the first
        // child of EndDay, is still hidden. After 40 more seconds the queue is empty and the end
        // texts show day 1 and $ 0.
        Start();
        Play.Wait(61f);
        Assert.Equal("Day 1", TextOf("DayText"));
        Assert.True(Get("CustomerSpawn").GetComponent<customerQueue>().stopSpawning);
        Assert.NotEmpty(Customers());
        Assert.False(Get("EndDay").transform.GetChild(0).gameObject.activeSelf);
        Play.Wait(40f);
        Assert.Empty(Customers());
        Assert.Equal("Day : 1", TextOf("DayNumber"));
        Assert.Equal("Money Earned  : $ 0", TextOf("MoneyText"));
        // Continue raises the saved Day to 2 and clears the money shown, and R sets the saved day
        // back to 1.
        Play.Run("click ContinueButton");
        Play.Wait(2f);
        Assert.Equal(2, PlayerPrefs.GetInt("Day"));
        Assert.Equal("Day 2", TextOf("DayText"));
        Assert.Equal("$ 0", TextOf("Points"));
        Play.Key(KeyCode.R);
        Assert.Equal(1, PlayerPrefs.GetInt("Day"));
    }

    [Fact]
    public void PauseStopsTimeAndResumeStartsIt()
    {
        // Meat goes on the grill at 10 seconds and Escape then pauses. With a time scale of 0, the
        // customer bar, the day bar and the meat stay unchanged through 10 seconds.
        Start();
        Play.Wait(10f);
        Play.Drag(Get("MeatPot"), Get("Grill"));
        Play.Key(KeyCode.Escape);
        Play.Wait(2f);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, Get("PausePanel").transform.localPosition.y);
        Transform waitBar = Customers()[0].transform.Find("CustomerTimeBar(Clone)/BlackBar/CustomerTimer");
        float waited = waitBar.localScale.x;
        float day = Get("Bar").transform.localScale.x;
        Play.Wait(10f);
        Assert.Equal(waited, waitBar.localScale.x);
        Assert.Equal(day, Get("Bar").transform.localScale.x);
        Assert.Equal("meat", Get("Grill").transform.GetChild(0).name);

        // A second Escape resumes play. Quit only sets Application.quitRequested, and the main
        // menu button loads Menu with the time scale back at 1.
        Play.Key(KeyCode.Escape);
        Play.Wait(2f);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Get("PauseMenu").GetComponent<pauseMenu>().pauseMenuUI.activeSelf);
        Play.Run("click MenuButton");
        Play.Wait(2f);
        Play.Run("click QuitButton");
        Assert.True(Application.quitRequested);
        Play.Run("click MainMenuButton");
        Play.Wait(0.1f);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void DropdownSampleShowsTheSelectionOrAnError()
    {
        // Clicking with nothing selected shows the error. After option 1 is picked, the text lists
        // the selection in the format shown.
        Start("DropdownSample");
        Play.Run("click Button");
        Assert.Equal("Error: Please make a selection", Get("Text").GetComponent<TextMeshProUGUI>().text);
        Play.Run("pick DropdownWithPlaceholder 1");
        Play.Run("click Button");
        Assert.Equal("Selected values:\n0 - 1", Get("Text").GetComponent<TextMeshProUGUI>().text);
    }

    [Fact]
    public void OrdersGrowAfterDayTenAndAQueueSpawnsOneBeggar()
    {
        // Starting on day 11 gives orders of 5 to 8 items, and a beggar appears even though none
        // of the spawn prefabs is a beggar, so it does not come from that list.
        Start(day: 11);
        Play.Wait(12f);
        foreach (Customer customer in Customers().Where(c => !c.isBeggar))
        {
            Assert.InRange(Order(customer).Length, 5, 8);
        }
        Assert.Contains(Customers(), c => c.isBeggar);
        Assert.DoesNotContain(Get("CustomerSpawn").GetComponent<customerQueue>().customerPrefabs, p => p.GetComponent<Customer>().isBeggar);
    }
}
