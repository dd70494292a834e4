/*
 * Tests the enemy side of the game: path searches over a node network read from text, enemies
 * built as a level would hold them, the spawner, and steering vehicles updated directly without
 * engine steps. Network builds a CPathFindNetwork from a text whose [Nodes] section gives
 * positions and whose Leaf lines list five neighbour indices, with -1 for no link. Enemy puts the
 * body, CharacterInfo, EnemyAI and sounds on one object before activating it. The enemy tests pass
 * a builder to Level.Enter so the enemy exists as the level starts, then step until the player's
 * energy leaves 50 or a frame limit runs out.
 */
using System.Collections;
using UnityEngine;
using UnitySteer;
using UnitySteer.Vehicles;
using Xunit;

// Receives a search's messages, as an enemy does.
public class SearchListener : MonoBehaviour
{
	/// <summary>
	/// Each field holds the seeker from the last message of its kind and stays null until such a
	/// message arrives.
	/// </summary>
	public CDijkstra completed;
	public CDijkstra failed;

	void OnSearchCompleted(CDijkstra seeker)
	{
		completed = seeker;
	}

	void OnSearchFailed(CDijkstra seeker)
	{
		failed = seeker;
	}
}

public class EnemyTests
{
	// Nodes 0..3 along the z axis at the height of the bodies; node 3 is the farthest from the player.
	const string Line = "[Nodes]\nCount=4\nNode0=0,10,100\nNode1=0,10,200\nNode2=0,10,300\nNode3=0,10,400\n[Tree]\nLeaf0=1,-1,-1,-1,-1\nLeaf1=0,2,-1,-1,-1\nLeaf2=1,3,-1,-1,-1\nLeaf3=2,-1,-1,-1,-1\n";

	public static CPathFindNetwork Network(string text)
	{
		GameObject g = new GameObject("PathNetwork");
		g.active = false;
		((CPathFindNetwork)g.AddComponent(typeof(CPathFindNetwork))).TreeAsset = new TextAsset(text);
		g.active = true;
		return (CPathFindNetwork)g.GetComponent(typeof(CPathFindNetwork));
	}

	// An enemy as a level holds it: its body's centre stands above the player's head, its weapon
	// lower, at the player's height.
	public static EnemyAI Enemy(string name, Vector3 position, float yaw, CPathFindNetwork network, bool prefab = false)
	{
		// With prefab set, the body comes from Engine.Prefab, as the spawner's template does
		// below; otherwise it is a new scene object.
		GameObject g = prefab ? Engine.Prefab(name) : new GameObject(name);
		Level.Body(g, "Enemigo", position, yaw, 10, "fire", "hurt", "death");
		CharacterInfo info = (CharacterInfo)g.AddComponent(typeof(CharacterInfo));
		// 30 energy takes two hits of 20: the hits test expects 10 after the first hit and death
		// after the second.
		info.Energy = info.TotalEnergy = 30;
		info.Weapon0Charge = 100;
		info.WeaponPosition = new Vector3(0, -15, 5);
		EnemyAI ai = (EnemyAI)g.AddComponent(typeof(EnemyAI));
		ai.characterInfo = info;
		ai.Network = network;
		ai.speed = 100;
		ai.StepsAudio = Level.Sound(g, "steps");
		ai.DeathAudio = Level.Sound(g, "death");
		ai.HurtAudio = Level.Sound(g, "hurt");
		g.active = true;
		return ai;
	}

	[Fact]
	public void SearchFindsTheShortestRouteFromSourceToDestination()
	{
		Play.Start();
		// A square 0-1-2-3 with a shortcut 0-4-2 through its centre; node 5 is cut off.
		CPathFindNetwork network = Network("[Nodes]\nCount=6\nNode0=0,10,0\nNode1=100,10,0\nNode2=100,10,100\nNode3=0,10,100\nNode4=50,10,50\nNode5=500,10,500\n[Tree]\n"
			+ "Leaf0=1,3,4,-1,-1\nLeaf1=0,2,-1,-1,-1\nLeaf2=1,3,4,-1,-1\nLeaf3=0,2,-1,-1,-1\nLeaf4=0,2,-1,-1,-1\nLeaf5=-1,-1,-1,-1,-1\n");
		SearchListener listener = (SearchListener)new GameObject("Seeker").AddComponent(typeof(SearchListener));
		CDijkstra search = new CDijkstra(network);

		// Through node 1 or node 3 the route is 200 long; through node 4 it is two diagonals of
		// about 70.7, 141.4 in all, so 0, 4, 2 is expected.
		listener.StartCoroutine(search.AsyncDijkstraPathFinding(listener.gameObject, 0, 2));
		Engine.Step(10);
		Assert.Same(search, listener.completed);
		Assert.Equal(new ArrayList { 0, 4, 2 }, search.Solution);
		Assert.False(search.Seeking);

		// Node 5 has no links, so the search from node 1 is expected to report failure rather than
		// completion.
		listener.StartCoroutine(search.AsyncDijkstraPathFinding(listener.gameObject, 1, 5));
		Engine.Step(10);
		Assert.Same(search, listener.failed);

		// Node 4 at (50, 10, 50) is about 17.3 from (40, 0, 60); node 5 is the farthest from the
		// origin.
		Assert.Equal(4, search.ScanForNearestNode(new Vector3(40, 0, 60)));
		Assert.Equal(5, search.ScanForMostDistantNode(Vector3.zero));
		GameObject body = new GameObject("Body");
		body.transform.position = new Vector3(30, 0, 30);
		((CharacterController)body.AddComponent(typeof(CharacterController))).center = new Vector3(0, 10, 0);
		// The controller's centre lifts the body's point to (30, 10, 30), about 28.3 from node 4;
		// the bare object at the origin is 10 from node 0.
		Assert.Equal(4, search.ScanForNearestNode(body));
		Assert.Equal(0, search.ScanForNearestNode(new GameObject("Bare")));
		// No scanning helper object may be left in the scene after the scans.
		Assert.Null(GameObject.Find("_TempCDijkstraScanner"));
		Level.Box("Wall", new Vector3(40, 10, 40), new Vector3(1, 20, 1)).tag = "WorldSpawn";
		// The wall stands between the body and node 4, so node 0, about 42.4 away, is expected
		// instead.
		Assert.Equal(0, search.ScanForNearestNode(body));
	}

	[Fact]
	public void EnemyChasesThePlayerAndShootsIt()
	{
		EnemyAI enemy = null;
		CAventura game = Level.Enter(() =>
		{
			enemy = Enemy("Orco1", new Vector3(0, 0, 400), 180, Network(Line));
			// With sight limited to 250, the enemy 400 along z is expected not to have seen the
			// player yet; the limit is raised after the level starts.
			enemy.characterInfo.MaxVisibleDistance = 250;
		});
		Transform player = Level.Player.transform;
		Assert.False(enemy.PlayerSeen);
		Assert.Equal(400f, enemy.transform.position.z, 1);

		enemy.characterInfo.MaxVisibleDistance = 500;
		bool walked = false;
		int frames = 0;
		// Steps until the player's energy leaves 50, up to 500 frames, noting whether the walk
		// clip and the step sound ever played together.
		while (game.PlayerCharacter.Energy == 50 && frames++ < 500)
		{
			Engine.Step();
			walked |= enemy.animation.IsPlaying("walk") && enemy.StepsAudio.isPlaying;
		}
		Assert.True(enemy.PlayerSeen);
		Assert.True(walked);
		// One shot of 20 is expected: energy 30, and the weapon charge down from 100 to 99.
		Assert.Equal(30f, game.PlayerCharacter.Energy);
		Assert.True(Vector3.Distance(enemy.transform.position, player.position) < 120);
		Assert.Equal(0f, enemy.transform.position.y, 1);
		Assert.True(Vector3.Angle(enemy.transform.forward, player.position - enemy.transform.position) < 1);
		Assert.Equal(99f, enemy.characterInfo.GetWeaponCharge(0));
	}

	[Fact]
	public void EnemyAtAWaypointShootsAPlayerNearerThanItsGoal()
	{
		EnemyAI enemy = null;
		CAventura game = Level.Enter(() =>
		{
			enemy = Enemy("Orco1", new Vector3(0, 0, 400), 180, Network(Line));
			enemy.characterInfo.MaxVisibleDistance = 250;
			// An orc of the player's height: its centre and weapon are at the player's body.
			((BoxCollider)enemy.collider).center = new Vector3(0, 10, 0);
			((BoxCollider)enemy.collider).size = new Vector3(10, 20, 10);
			enemy.characterInfo.WeaponPosition = new Vector3(0, 10, 5);
		});

		enemy.characterInfo.MaxVisibleDistance = 500;
		int frames = 0;
		while (game.PlayerCharacter.Energy == 50 && frames++ < 500)
		{
			Engine.Step();
		}
		Assert.Equal(30f, game.PlayerCharacter.Energy);
		// With the weapon at the player's height, the player still loses 20, yet the charge stays
		// at 100, unlike the 99 in the chase test.
		Assert.Equal(100f, enemy.characterInfo.GetWeaponCharge(0));
	}

	[Fact]
	public void FleeingEnemyHeadsForTheNodeFarthestFromThePlayer()
	{
		EnemyAI enemy = null;
		Level.Enter(() =>
		{
			enemy = Enemy("Orco1", new Vector3(0, 0, 200), 90, Network(Line));
			enemy.characterInfo.MaxVisibleDistance = 50;
		});
		// Node 3 at (0, 10, 400) is expected within 30 units after 200 steps of fleeing.
		enemy.Objetivos.Push(EnemyAI.ObjetivoVehiculo.ObjEscaparConPath);

		Engine.Step(200);
		Assert.True(Vector3.Distance(enemy.transform.position, new Vector3(0, 10, 400)) < 30);
	}

	[Fact]
	public void HitsHurtThenKillTheEnemyWhoseCoinGoesToThePlayer()
	{
		EnemyAI enemy = null;
		CAventura game = Level.Enter(() => enemy = Enemy("Orco1", new Vector3(0, 0, 2000), 0, Network(Line)));
		// The kill goal set on act 1 is the one whose counter the kill is expected to raise to 1.
		game.Acts[1].Objetivos = new[] { Level.Goal(CAventura.TipoDeObjetivo.Matar, "Orco", 2) };
		GameObject shooter = Level.Player.gameObject;

		enemy.SendMessage("OnHit", new BulletHitInfo(shooter, 0, 20, new Ray()));
		Engine.Step();
		// 30 energy less 20 from the first hit.
		Assert.Equal(10f, enemy.characterInfo.Energy);
		Assert.True(enemy.animation.IsPlaying("hurt"));
		Assert.Contains(Object.FindObjectsOfType(typeof(AudioSource)), s => ((AudioSource)s).clip.name == "hurt" && ((AudioSource)s).isPlaying);

		enemy.SendMessage("OnHit", new BulletHitInfo(shooter, 0, 20, new Ray()));
		Engine.Step();
		Assert.True(enemy.animation.IsPlaying("death"));
		Assert.Equal(1, game.GlobalScore.totalKills);
		Assert.Equal(1, game.Acts[1].PlayerScore.totalKills);
		Assert.Equal(1, game.Acts[1].Objetivos[0].Contador);
		CoinAI coin = (CoinAI)Object.FindObjectOfType(typeof(CoinAI));
		Assert.NotNull(coin);
		Engine.Step(60);
		Assert.False(enemy);
		Assert.NotNull(GameObject.Find("FireLineEnding(Clone)"));

		int frames = 0;
		// Steps until the coin is destroyed, up to 2000 frames; its 10 money is then expected in
		// the global score.
		while (coin && frames++ < 2000)
		{
			Engine.Step();
		}
		Assert.Equal(10, game.GlobalScore.totalMoney);
		Assert.True(((AudioSource)GameObject.Find("CoinEnding(Clone)").GetComponent(typeof(AudioSource))).isPlaying);
	}

	[Fact]
	public void SpawnerLiftsItsEnemiesIntoPlaceUpToItsLimit()
	{
		Spawner spawner = null;
		Level.Enter(() =>
		{
			CPathFindNetwork network = Network(Line);
			spawner = (Spawner)new GameObject("Spawner").AddComponent(typeof(Spawner));
			spawner.transform.position = new Vector3(0, -40, 600);
			spawner.TemplateToSpawn = Enemy("Orco", Vector3.zero, 180, network, true).gameObject;
			spawner.SpawnWithName = "Orco1";
			spawner.SpawnInterval = 2;
			spawner.MaxSpawns = 3;
			spawner.AutomaticTimedSpawn = true;
			spawner.DefaultPathFindNetwork = network;
		});
		GameObject spawned = GameObject.Find("Orco1");
		EnemyAI ai = (EnemyAI)spawned.GetComponent(typeof(EnemyAI));
		// At first the spawned enemy is below ground, between y -39 and -10, kinematic and with
		// its AI off; by 60 steps it stands at 0 with physics and AI on and the spawner's network
		// assigned.
		Assert.False(ai.enabled);
		Assert.True(spawned.rigidbody.isKinematic);
		Assert.InRange(spawned.transform.position.y, -39f, -10f);
		Assert.Equal(600f, spawned.transform.position.z, 3);

		Engine.Step(60);
		Assert.Equal(0f, spawned.transform.position.y, 1);
		Assert.True(ai.enabled);
		Assert.False(spawned.rigidbody.isKinematic);
		Assert.Same(spawner.DefaultPathFindNetwork, ai.Network);

		Engine.Step(50);
		Assert.Equal(0f, spawned.transform.position.y, 1);
		// While one Orco1 lives, no second one is expected; after it is destroyed a new one
		// appears within 100 steps, and with MaxSpawns 3 the spawner pauses within the next 100.
		Assert.Same(spawned, GameObject.Find("Orco1"));
		Object.Destroy(spawned);
		Engine.Step(100);
		Assert.NotNull(GameObject.Find("Orco1"));
		Assert.False(spawner.SpawnPaused);
		Engine.Step(100);
		Assert.True(spawner.SpawnPaused);
	}
}

public class SteeringTests
{
	[Fact]
	public void PursuerClosesInAndStopsOnceTouching()
	{
		// The quarry is 60 along x with radius 1; the pursuer's defaults are expected to be 13, 55
		// and 5.
		SimpleVehicle quarry = new SimpleVehicle(new Vector3(60, 0, 0), 1);
		MpPursuer pursuer = new MpPursuer(Vector3.zero, 1, quarry);
		Assert.Equal(13f, pursuer.MaxSpeed);
		Assert.Equal(55f, pursuer.MaxForce);
		Assert.Equal(5f, pursuer.Speed);

		// 200 updates of 0.05 seconds, 10 seconds in all; the speed must never pass 13.
		for (int i = 0; i < 200; i++)
		{
			pursuer.Update(0.05f);
			Assert.True(pursuer.Speed <= 13.001f);
		}
		Assert.True(Vector3.Distance(pursuer.Position, quarry.Position) < pursuer.Radius + quarry.Radius);
		Vector3 stopped = pursuer.Position;
		// Once the two touch, one more update must leave the pursuer where it is.
		pursuer.Update(0.05f);
		Assert.Equal(stopped, pursuer.Position);
	}

	// Wanders 100 steps from the origin with the random sequence of seed 0; returns the point it
	// passed at step 30 and its nearest approach to the obstacle.
	static Vector3 Wander(Collider obstacle, out float nearest)
	{
		// The fixed seed gives both runs the same random sequence.
		Random.seed = 0;
		Transform body = new GameObject("Wanderer").transform;
		MpWanderer wanderer = new MpWanderer(body, 1, false);
		if (obstacle != null)
		{
			wanderer.Obstacles.Add(obstacle);
		}
		Vector3 passed = Vector3.zero;
		nearest = float.MaxValue;
		for (int i = 0; i < 100; i++)
		{
			wanderer.Update(0.05f);
			Assert.True(wanderer.Speed <= 13.001f);
			Assert.Equal(0f, body.position.y);
			if (obstacle != null)
			{
				nearest = Mathf.Min(nearest, Vector3.Distance(body.position, obstacle.transform.position));
			}
			if (i == 30)
			{
				passed = body.position;
			}
		}
		return passed;
	}

	[Fact]
	public void WandererKeepsItsSpeedLimitAndSteersAroundObstacles()
	{
		Engine.Reset();
		// The first run finds a point on the unobstructed path and the rock is placed there, so
		// the second run, drawing the same random values, must steer to stay more than the rock's
		// radius of 3 from its centre.
		Vector3 onItsWay = Wander(null, out float nearest);

		GameObject rock = new GameObject("Rock");
		rock.transform.position = onItsWay;
		((SphereCollider)rock.AddComponent(typeof(SphereCollider))).radius = 3;
		Wander(rock.collider, out nearest);
		Assert.True(nearest > 3);
	}
}
