/*
 * Tests for level props. Each test enters a fresh level, builds the prop's objects and components
 * by hand, and drives them by sending OnHit or OnExternalTrigger, by moving the player into
 * trigger zones, by setting input, and by advancing time with Engine.Step. It then asserts the
 * resulting tags, sounds, spawned objects, transforms and destruction. Shared helpers build a bolt
 * template, an arrow that records each external trigger it gets, and an AfterHitTrigger relay
 * between two objects; that relay is how most tests see that a prop fired its trigger.
 */
using UnityEngine;
using Xunit;

// Counts the stages a rotator reports to its object, as the platform's script hears them.
public class StageListener : MonoBehaviour
{
	/// <summary>
	/// Goes up by one for each stage message. The platform test expects three after one full turn.
	/// </summary>
	public int reports;

	/// <summary>
	/// Only the number of calls is kept; the stage value is ignored.
	/// </summary>
	void OnTimedRotationChange(int stage)
	{
		reports++;
	}
}

public class PropTests
{
	/// <summary>
	/// Far lies well away from every zone these tests place near z = 300. Moving the player here
	/// makes the player leave a zone, so the next entry counts as a new one.
	/// </summary>
	static readonly Vector3 Far = new Vector3(0, 0, 2000);

	// A bolt as its prefab holds it: the bolt, its line, its target and a spark emitter.
	static GameObject Bolt(string name)
	{
		// Copies made from this template get names ending in "(Clone)". The lightning test uses
		// that suffix to tell strikes apart from the templates.
		GameObject g = Engine.Prefab(name);
		LightningBolt2 bolt = (LightningBolt2)g.AddComponent(typeof(LightningBolt2));
		bolt.LR = (LineRenderer)g.AddComponent(typeof(LineRenderer));
		bolt.target = new GameObject("Target").transform;
		// The target is parented to the bolt, so each copy of the template carries its own target;
		// the lightning test checks every strike's target on its own.
		bolt.target.parent = g.transform;
		GameObject sparks = new GameObject("Sparks");
		// The target was parented first, so it is child 0 and the sparks are child 1. The
		// lightning test reads the emitter through GetChild(1).
		sparks.transform.parent = g.transform;
		sparks.AddComponent(typeof(ParticleEmitter));
		return g;
	}

	// An object whose OnExternalTrigger moves it from the origin to (1,1,1), then removes it.
	static GameObject Arrow(string name)
	{
		GameObject arrow = new GameObject(name);
		((NavigationArrowRelocator)arrow.AddComponent(typeof(NavigationArrowRelocator))).Positions = new[] { Vector3.zero, Vector3.one };
		return arrow;
	}

	static AfterHitTrigger Relay(GameObject from, GameObject to)
	{
		// Each call adds another AfterHitTrigger, so one object can relay to several targets. The
		// relay test gives the gate two.
		AfterHitTrigger trigger = (AfterHitTrigger)from.AddComponent(typeof(AfterHitTrigger));
		trigger.ObjectToTrigger = to;
		return trigger;
	}

	static void Hit(GameObject target, int weapon)
	{
		// Sends the hit with the player as its source and the given weapon index. SendMessage
		// reaches every component on the target that has an OnHit method.
		target.SendMessage("OnHit", new BulletHitInfo(Level.Player.gameObject, weapon, 20, new Ray()));
	}

	static int Count(System.Type type)
	{
		// Counts the live instances of a type. Objects that have been destroyed stop being
		// counted.
		return Object.FindObjectsOfType(type).Length;
	}

	static AccessibleLineRenderer Wire(string name, Vector3 at, GameObject tile)
	{
		GameObject g = new GameObject(name);
		g.transform.position = at;
		AccessibleLineRenderer wire = (AccessibleLineRenderer)g.AddComponent(typeof(AccessibleLineRenderer));
		// A three-point wire of two 10-unit segments along x.
		wire.Positions = new[] { Vector3.zero, new Vector3(10, 0, 0), new Vector3(20, 0, 0) };
		wire.RayoTileableTemplate = tile;
		// The wire starts with no following nodes; the lightning test chains Wire1 to Wire2
		// afterwards.
		wire.NextNodes = new AccessibleLineRenderer[0];
		wire.DestroyDelay = 3;
		return wire;
	}

	[Fact]
	public void LightningElectrifiesThePropAndItsWires()
	{
		CAventura game = Level.Enter();
		// One template serves both wires and the prop's RayoTileableTemplate.
		GameObject tile = Bolt("RayoTileable");
		AccessibleLineRenderer next = Wire("Wire2", new Vector3(100, 5, 300), tile);
		AccessibleLineRenderer wire = Wire("Wire1", new Vector3(50, 5, 300), tile);
		wire.NextNodes = new[] { next };
		GameObject prop = Level.Box("Poste", new Vector3(0, 20, 300), Vector3.one * 4);
		// The tag is checked later: it reads "Untagged" while the prop is shocking and goes back
		// to "Electrocutable" once the shock ends.
		prop.tag = "Electrocutable";
		Level.Sound(prop, "zap");
		ObjetoElectrocutable shock = (ObjetoElectrocutable)prop.AddComponent(typeof(ObjetoElectrocutable));
		shock.RayoTemplate = Bolt("Rayo");
		shock.RayoTileableTemplate = tile;
		shock.LineasDeCorriente = new[] { wire };
		shock.PropagationDelay = 0.5f;
		shock.DestroyDelay = 2;
		Relay(prop, Arrow("Arrow"));

		// Weapon 0 is refused and only shows a caption. Weapon 2 below is the one the prop reacts
		// to.
		Hit(prop, 0);
		Assert.Equal("Only the Thunder spell works here", Utilidades.FadeingText.Caption);

		Hit(prop, 2);
		LightningBolt2[] bolts = System.Array.ConvertAll(Object.FindObjectsOfType(typeof(LightningBolt2)), b => (LightningBolt2)b);
		LightningBolt2[] down = System.Array.FindAll(bolts, b => b.name == "Rayo(Clone)");
		// Four strikes cloned from "Rayo", each aimed at ground level, y = 0.
		Assert.Equal(4, down.Length);
		Assert.All(down, b => Assert.Equal(0f, b.target.position.y, 3));
		// After the four strikes, the two other LightningBolt2 objects found are the "Rayo" and
		// "RayoTileable" templates themselves, since Bolt puts a LightningBolt2 on both.
		Assert.Equal(2, bolts.Length - 4);
		Assert.True(prop.audio.isPlaying);
		Assert.Equal("Untagged", prop.tag);
		// Each shock leaves one coin.
		Assert.Equal(1, Count(typeof(CoinAI)));

		Engine.Step(30);
		// Eight bolts is six plus two more added since the hit.
		Assert.Equal(8, Count(typeof(LightningBolt2)));
		Assert.Equal(Vector3.one, GameObject.Find("Arrow").transform.position);
		LineRenderer line = down[0].LR;
		// Each strike's line starts at the bolt and ends within 4 units of its target.
		Assert.Equal(down[0].transform.position, line.GetPosition(0));
		Assert.True(Vector3.Distance(line.GetPosition(line.positionCount - 1), down[0].target.position) < 4);

		Engine.Step(80);
		// By 110 steps the strike's sparks, child 1, have stopped emitting.
		Assert.False(down[0].transform.GetChild(1).particleEmitter.emit);
		Engine.Step(100);
		// A destroyed Unity object converts to false, so this asserts that the strike is gone. By
		// this point the prop has also gone quiet and got its tag back.
		Assert.False(down[0]);
		Assert.False(prop.audio.isPlaying);
		Assert.Equal("Electrocutable", prop.tag);

		// The prop is re-armed, but the coin count stays at one after a second hit.
		Hit(prop, 2);
		Assert.Equal(1, Count(typeof(CoinAI)));
	}

	[Fact]
	public void ElectricBarrierShocksWhatTouchesItWhileOn()
	{
		CAventura game = Level.Enter();
		GameObject barrier = new GameObject("Barrera");
		barrier.AddComponent(typeof(Rigidbody));
		barrier.rigidbody.isKinematic = true;
		Level.Sound(barrier, "zap");
		GameObject zone = Level.Trigger("Zona", new Vector3(0, 10, 300), 1);
		zone.transform.localScale = new Vector3(20, 20, 20);
		// The zone is scaled up and tilted 45° about z, so whether a point lies inside it depends
		// on the tilted box, not on an upright one.
		zone.transform.eulerAngles = new Vector3(0, 0, 45);
		zone.transform.parent = barrier.transform;
		// The zone starts off. The barrier turns it on within one step, and with ChangeInterval 1
		// it goes off after 55 more steps and back on after 50 more.
		zone.active = false;
		ElectricBarrier electric = (ElectricBarrier)barrier.AddComponent(typeof(ElectricBarrier));
		electric.ElectroshockZone = zone.collider;
		electric.RayFrom = new GameObject("From").transform;
		electric.RayFrom.position = new Vector3(-20, 10, 300);
		electric.RayTo = new GameObject("To").transform;
		electric.RayTo.position = new Vector3(20, 10, 300);
		electric.RayoTemplate = Bolt("Rayo");
		electric.ChangeInterval = 1;
		Relay(barrier, Arrow("Arrow"));

		Engine.Step();
		Assert.True(zone.active);
		// While the barrier is on there are three bolts: the template and two more. Both the bolt
		// count and the sound drop to nothing while it is off.
		Assert.Equal(3, Count(typeof(LightningBolt2)));
		Assert.True(barrier.audio.isPlaying);
		Engine.Step(55);
		Assert.False(zone.active);
		Assert.Equal(0, Count(typeof(LightningBolt2)));
		Assert.False(barrier.audio.isPlaying);
		Engine.Step(50);
		Assert.True(zone.active);

		Transform player = Level.Player.transform;
		player.position = new Vector3(0, 0, 300);
		// The orc starts inside the zone's reach, moving toward the player at 10 units per step of
		// velocity along -z.
		GameObject orc = Level.Box("Orco", new Vector3(0, 2, 311), new Vector3(4, 4, 4));
		orc.tag = "Enemigo";
		orc.AddComponent(typeof(Rigidbody));
		orc.rigidbody.velocity = new Vector3(0, 0, -10);
		Engine.Step();
		// One step of contact costs the player energy, pushes the player back to z = 292 and
		// attaches a PortableElectroShock.
		Assert.Equal(49f, game.PlayerCharacter.Energy);
		Assert.Equal(292f, player.position.z, 1);
		Assert.NotNull(player.GetComponent(typeof(PortableElectroShock)));
		// Arrow moves on its first trigger and is removed on its second, so a missing arrow means
		// two triggers have reached it by this step.
		Assert.Null(GameObject.Find("Arrow"));
		// The orc's velocity is turned from -10 to +8 along z, and it also gets a
		// PortableElectroShock.
		Assert.Equal(new Vector3(0, 0, 8), orc.rigidbody.velocity);
		Assert.NotNull(orc.GetComponent(typeof(PortableElectroShock)));

		player.position = Far;
		Engine.Step(160);
		// Once the player is away for 160 steps, the attached shock component has been removed.
		Assert.Null(player.GetComponent(typeof(PortableElectroShock)));

		// Standing in the zone's tilted box when it comes on shocks at once.
		for (int i = 0; i < 60 && zone.active; i++)
		{
			Engine.Step();
		}
		player.position = new Vector3(8, 0, 300);
		for (int i = 0; i < 60 && !zone.active; i++)
		{
			Engine.Step();
		}
		// One more point of energy lost than after the first shock confirms exactly one new shock.
		Assert.Equal(48f, game.PlayerCharacter.Energy);
	}

	[Fact]
	public void FireBurnsTheFlammablePropAway()
	{
		CAventura game = Level.Enter();
		GameObject flames = Engine.Prefab("Llamas");
		GameObject fire = new GameObject("Fuego");
		// The fire object is child 0 of the flames template; the test reads its emitter through
		// GetChild(0).
		fire.transform.parent = flames.transform;
		fire.AddComponent(typeof(ParticleEmitter));
		GameObject barrel = Level.Box("Barril", new Vector3(0, 5, 300), Vector3.one * 10);
		Level.Sound(barrel, "fire");
		ObjetoFlamable burn = (ObjetoFlamable)barrel.AddComponent(typeof(ObjetoFlamable));
		burn.FlamesTemplate = flames;
		burn.FlameSpawnPosition = new Vector3(0, 5, 300);
		burn.DestroyDelay = 1;
		Relay(barrel, Arrow("Arrow"));

		Hit(barrel, 0);
		Assert.Equal("Only the Fire spell works here", Utilidades.FadeingText.Caption);
		Hit(barrel, 1);
		// The lit copy is placed at FlameSpawnPosition, not at the barrel.
		GameObject lit = GameObject.Find("Llamas(Clone)");
		Assert.Equal(new Vector3(0, 5, 300), lit.transform.position);
		Assert.True(barrel.audio.isPlaying);
		Assert.Equal(1, Count(typeof(CoinAI)));

		// After 55 steps the flames stop emitting, the barrel is destroyed and its relay has moved
		// the arrow once. The flames themselves are gone 30 steps later.
		Engine.Step(55);
		Assert.False(lit.transform.GetChild(0).particleEmitter.emit);
		Assert.False(barrel);
		Assert.Equal(Vector3.one, GameObject.Find("Arrow").transform.position);
		Engine.Step(30);
		Assert.False(lit);
	}

	[Fact]
	public void FurnitureBreaksAfterItsHits()
	{
		CAventura game = Level.Enter();
		GameObject chest = Level.Box("Mueble", new Vector3(0, 5, 300), Vector3.one * 10);
		GameObject bar = new GameObject("Bar");
		// The bar starts at width 4 with both renderers hidden. The first hit shows them, and the
		// bar's x scale follows the energy fraction: 4 × 1/2 = 2.
		bar.transform.localScale = new Vector3(4, 1, 1);
		((Renderer)bar.AddComponent(typeof(MeshRenderer))).enabled = false;
		GameObject back = new GameObject("BarBack");
		back.transform.localScale = new Vector3(4, 1, 1);
		((Renderer)back.AddComponent(typeof(MeshRenderer))).enabled = false;
		Mueble furniture = (Mueble)chest.AddComponent(typeof(Mueble));
		furniture.BreakableTemplate = Engine.Prefab("MuebleRoto");
		furniture.EnergyBillboard = bar;
		furniture.EnergyMaxBillboard = back;
		// With two points of energy, the second hit breaks the furniture.
		furniture.Energy = furniture.MaxEnergy = 2;
		Relay(chest, Arrow("Arrow"));
		Spawner spawner = (Spawner)chest.AddComponent(typeof(Spawner));
		spawner.DefaultPathFindNetwork = EnemyTests.Network("[Nodes]\nCount=1\nNode0=0,10,0\n[Tree]\nLeaf0=-1,-1,-1,-1,-1\n");
		// The spawner sits on the chest, and the enemy it spawns is asserted disabled until the
		// chest breaks.
		spawner.TemplateToSpawn = EnemyTests.Enemy("Orco", Vector3.zero, 180, spawner.DefaultPathFindNetwork, true).gameObject;
		Engine.Step();
		spawner.SpawnNow();
		EnemyAI spawned = (EnemyAI)Object.FindObjectOfType(typeof(EnemyAI));
		Assert.False(spawned.enabled);

		Hit(chest, 0);
		Assert.True(bar.renderer.enabled && back.renderer.enabled);
		Assert.Equal(2f, bar.transform.localScale.x);

		Hit(chest, 0);
		Engine.Step();
		Assert.NotNull(GameObject.Find("MuebleRoto(Clone)"));
		Assert.Equal(1, Count(typeof(CoinAI)));
		Assert.Equal(Vector3.one, GameObject.Find("Arrow").transform.position);
		// Breaking the chest enables the spawned enemy and turns off its rigidbody's kinematic
		// flag. It also leaves one coin and a "MuebleRoto" copy.
		Assert.True(spawned.enabled);
		Assert.False(spawned.rigidbody.isKinematic);
		Assert.False(chest);
	}

	[Fact]
	public void RelaysFireTheirTargetsAtTheirCounts()
	{
		CAventura game = Level.Enter();
		GameObject hint = new GameObject("Hint");
		Hint text = (Hint)hint.AddComponent(typeof(Hint));
		text.enabled = false;
		// Entering this zone fires every AfterHitTrigger on the gate.
		GameObject gate = Level.Trigger("Activador", new Vector3(0, 10, 300), 20);
		((AfterHitTriggerActivator)gate.AddComponent(typeof(AfterHitTriggerActivator))).MyHint = text;
		Relay(gate, Arrow("Arrow"));
		GameObject target = new GameObject("Blanco");
		((Animation)target.AddComponent(typeof(Animation))).clip = new AnimationClip("golpe", 1f);
		Level.Sound(target, "ding");
		target.AddComponent(typeof(BlancoTriggerExterno));
		AfterHitTrigger counted = Relay(gate, target);
		// This relay has a counter of 2, so its target fires only on the second entry. The
		// uncounted arrow relay fires on every entry.
		counted.HitCounter = (TargetCounter)gate.AddComponent(typeof(TargetCounter));
		counted.HitCounter.TargetQuantity = 2;
		Transform player = Level.Player.transform;

		player.position = new Vector3(0, 0, 300);
		Engine.Step();
		Assert.Equal(Vector3.one, GameObject.Find("Arrow").transform.position);
		// On the first entry the arrow moves, but the counted target has not played yet.
		Assert.False(target.audio.isPlaying);

		player.position = Far;
		Engine.Step();
		player.position = new Vector3(0, 0, 300);
		Engine.Step();
		// On the second entry the arrow is removed, which is its second trigger, and the counted
		// target plays its sound.
		Assert.Null(GameObject.Find("Arrow"));
		Assert.True(target.audio.isPlaying);

		// Firing a relay aimed at the gate directly, with no player in the zone, enables the
		// activator's hint.
		Relay(new GameObject("Palanca"), gate).Fire(null);
		Assert.True(text.enabled);
	}

	static LuzTestigo Light(string name, Material bad)
	{
		GameObject g = new GameObject(name);
		// The object is built inactive and switched on only after the materials are set, so any
		// startup code in LuzTestigo runs after the fields are assigned.
		g.active = false;
		((Animation)g.AddComponent(typeof(Animation))).clip = new AnimationClip("brillo", 1f);
		GameObject lamp = new GameObject("Lamp");
		lamp.transform.parent = g.transform;
		lamp.AddComponent(typeof(Light));
		((Renderer)lamp.AddComponent(typeof(MeshRenderer))).material = bad;
		LuzTestigo light = (LuzTestigo)g.AddComponent(typeof(LuzTestigo));
		light.BadStateMaterial = bad;
		light.GoodStateMaterial = new Material(Shader.Find("Particles/Additive"));
		g.active = true;
		return light;
	}

	[Fact]
	public void CompoundSwitchLightsItsTargetsAndOpensTheDoorAtItsGoal()
	{
		CAventura game = Level.Enter();
		Material bad = new Material(Shader.Find("Particles/Additive"));
		GameObject door = new GameObject("Puerta");
		((Animation)door.AddComponent(typeof(Animation))).clip = new AnimationClip("abrir", 2f);
		door.AddComponent(typeof(BlancoTriggerExterno));
		InterruptorCompuesto compound = (InterruptorCompuesto)new GameObject("Interruptor").AddComponent(typeof(InterruptorCompuesto));
		compound.LuzTestigo1 = Light("Luz1", bad);
		compound.LuzTestigo2 = Light("Luz2", bad);
		compound.Puerta = door;
		compound.DestroyDelay = 3;
		compound.HitCounter = (TargetCounter)compound.gameObject.AddComponent(typeof(TargetCounter));
		compound.HitCounter.TargetQuantity = 3;
		compound.imgTimeout = Scenes.Animated("Countdown");
		Engine.Step();
		LuzTestigo first = compound.LuzTestigo1;
		// An idle light starts red.
		Assert.Equal(Color.red, first.GetComponentInChildren(typeof(Light)).light.color);

		compound.SendMessage("OnExternalTrigger", new BlancoTriggerExternoInfo(null));
		Engine.Step();
		// Each external trigger turns the next light green and gives its lamp the good material.
		Assert.True(first.GoodState);
		Assert.Equal(Color.green, first.GetComponentInChildren(typeof(Light)).light.color);
		Assert.Same(first.GoodStateMaterial, first.transform.GetChild(0).renderer.sharedMaterial);
		// The countdown image shows after the first trigger and is no longer drawn after the
		// second.
		Assert.True(Play.Drawn("Countdown"));
		compound.SendMessage("OnExternalTrigger", new BlancoTriggerExternoInfo(null));
		Engine.Step();
		Assert.True(compound.LuzTestigo2.GoodState);
		Assert.False(Play.Drawn("Countdown"));

		Engine.Step(150);
		// With no third trigger, after 150 steps both lights go back to the bad state, the counter
		// resets to zero and the door stays shut.
		Assert.False(first.GoodState || compound.LuzTestigo2.GoodState);
		Assert.Same(bad, first.transform.GetChild(0).renderer.sharedMaterial);
		Assert.Equal(0, compound.HitCounter.CurrentQuantity);
		Assert.False(door.animation.isPlaying);

		// Three triggers before the timeout reach the counter's target of 3. That opens the door
		// and destroys the switch.
		for (int i = 0; i < 3; i++)
		{
			compound.SendMessage("OnExternalTrigger", new BlancoTriggerExternoInfo(null));
		}
		Engine.Step();
		Assert.True(door.animation.isPlaying);
		Assert.False(compound);
	}

	[Fact]
	public void RotatingPlatformTurnsToAFullCircleInThreeStages()
	{
		CAventura game = Level.Enter();
		GameObject platform = new GameObject("Plataforma");
		platform.transform.eulerAngles = new Vector3(0, 120, 0);
		Animation spin = (Animation)platform.AddComponent(typeof(Animation));
		// The platform starts at yaw 120 with its spin animation looping.
		spin.clip = Level.Clip(spin, "Nivel3_PlataformaGiratoria", 4f, WrapMode.Loop);
		PlataformaGiratoriaTriggerExterno turn = (PlataformaGiratoriaTriggerExterno)platform.AddComponent(typeof(PlataformaGiratoriaTriggerExterno));
		turn.EngineSound = Level.Sound(platform, "engine");
		turn.EngineSound.loop = true;
		turn.EngineSound.Play();
		turn.EndingSound = new AudioClip("clunk", 1f);
		turn.AnimatedStuff1 = new GameObject("Cadena");
		((Animation)turn.AnimatedStuff1.AddComponent(typeof(Animation))).clip = new AnimationClip("cadena", 1f);
		Engine.Step(50);
		Assert.True(spin.isPlaying);

		StageListener stages = (StageListener)platform.AddComponent(typeof(StageListener));
		turn.SendMessage("OnExternalTrigger", new BlancoTriggerExternoInfo(null));
		Engine.Step();
		// The trigger stops the looping spin before the staged turn begins.
		Assert.False(platform.animation.isPlaying);
		Engine.Step(140);
		Assert.True(platform.transform.eulerAngles.y < 330);
		Engine.Step(15);
		// The platform reads 340° after 156 steps and 350° after 256; the engine sound is still
		// on.
		Assert.Equal(340f, platform.transform.eulerAngles.y, 0);
		Engine.Step(100);
		Assert.Equal(350f, platform.transform.eulerAngles.y, 0);
		Assert.True(turn.EngineSound.isPlaying);

		Engine.Step(160);
		// DeltaAngle is used because a full turn can read as 0° or 360°.
		Assert.Equal(0f, Mathf.DeltaAngle(platform.transform.eulerAngles.y, 0), 0);
		// The ending sound plays from some AudioSource in the scene; the test searches all of them
		// by clip name.
		Assert.Contains(Object.FindObjectsOfType(typeof(AudioSource)), s => ((AudioSource)s).clip.name == "clunk");
		Assert.True(turn.AnimatedStuff1.animation.isPlaying);
		Assert.Equal(WrapMode.Loop, turn.AnimatedStuff1.animation.wrapMode);
		Assert.False(turn.EngineSound.isPlaying);
		Engine.Step(10);
		// The turn reports three stages to the platform's object.
		Assert.Equal(3, stages.reports);
	}

	[Fact]
	public void BoatCarriesThePlayerAndItsEventsDriveTheRower()
	{
		CAventura game = Level.Enter();
		GameObject boat = Level.Trigger("Bote", new Vector3(0, 10, 300), 30);
		Animation legs = (Animation)boat.AddComponent(typeof(Animation));
		AnimationClip travel = Level.Clip(legs, "BoteTravel1", 2f);
		// Events on the travel clip drive BoteEvents: at 0.5 the rower starts rowing and the trail
		// emits; at the clip's end the boat goes idle.
		travel.AddEvent(new AnimationEvent { time = 0.1f, functionName = "OnBoteTravelStart" });
		travel.AddEvent(new AnimationEvent { time = 0.5f, functionName = "OnBoteTravelMovementStart" });
		travel.AddEvent(new AnimationEvent { time = 2f, functionName = "OnBoteTravel1End" });
		Level.Clip(legs, "BoteTravel2", 2f);
		Level.Clip(legs, "BoteIdle1", 1f, WrapMode.Loop);
		Level.Clip(legs, "BoteIdle2", 1f, WrapMode.Loop);
		MovingPlatformTrigger ride = (MovingPlatformTrigger)boat.AddComponent(typeof(MovingPlatformTrigger));
		ride.PlayAnimationOnEnter = true;
		ride.EnterAnimation = "BoteTravel1";
		ride.EnterAnimationDelay = 0.5f;
		ride.ResetTransformOnExit = true;
		BoteEvents events = (BoteEvents)boat.AddComponent(typeof(BoteEvents));
		events.Remero = new GameObject("Remero");
		Animation rower = (Animation)events.Remero.AddComponent(typeof(Animation));
		Level.Clip(rower, "sac_remo1", 1f, WrapMode.Loop);
		Level.Clip(rower, "sac_idle1", 1f, WrapMode.Loop);
		events.WaterTrail = (ParticleEmitter)new GameObject("Estela").AddComponent(typeof(ParticleEmitter));
		events.WaterTrail.emit = false;
		events.BoteTrigger = ride;
		Transform player = Level.Player.transform;
		// The player is scaled by 2 to check that riding the boat and leaving it keep this scale.
		player.localScale = new Vector3(2, 2, 2);

		player.position = new Vector3(0, 0, 300);
		Engine.Step();
		// Entering the boat's trigger parents the player to the boat right away; the travel
		// animation starts only after EnterAnimationDelay.
		Assert.Same(boat.transform, player.parent);
		Engine.Step(30);
		Assert.True(legs.IsPlaying("BoteTravel1"));
		Engine.Step(30);
		Assert.True(rower.IsPlaying("sac_remo1"));
		Assert.True(events.WaterTrail.emit);
		// Being parented, the player follows the boat's 5-unit move to z = 305.
		boat.transform.position += new Vector3(0, 0, 5);
		Assert.Equal(305f, player.position.z, 3);

		Engine.Step(80);
		Assert.True(legs.IsPlaying("BoteIdle2"));
		Assert.True(rower.IsPlaying("sac_idle1"));
		Assert.False(events.WaterTrail.emit);
		// At the end of the first trip the next entry animation becomes BoteTravel2, and the boat
		// and rower switch to their idle clips.
		Assert.Equal("BoteTravel2", ride.EnterAnimation);

		player.position = Far;
		Engine.Step();
		// Leaving unparents the player.
		Assert.Null(player.parent);
		Assert.Equal(new Vector3(2, 2, 2), player.localScale);
	}

	[Fact]
	public void SequencedButtonsStepThroughTheAnimationsTheyShare()
	{
		CAventura game = Level.Enter();
		GameObject gate = new GameObject("Reja");
		Animation moves = (Animation)gate.AddComponent(typeof(Animation));
		Level.Clip(moves, "subir", 1f);
		Level.Clip(moves, "bajar", 1f);
		// Both buttons play the same two clips on one shared Animation.
		SequencedButton Button(string name, float x)
		{
			SequencedButton button = (SequencedButton)Level.Trigger(name, new Vector3(x, 10, 300), 20).AddComponent(typeof(SequencedButton));
			button.AffectedObject = moves;
			button.Animations = new[] { "subir", "bajar" };
			return button;
		}
		SequencedButton manager = Button("Boton1", 0);
		SequencedButton other = Button("Boton2", 100);
		// The second button uses the first button's animation index instead of its own.
		other.CurrentAnimationManager = manager;
		Transform player = Level.Player.transform;

		player.position = new Vector3(0, 0, 300);
		Engine.Step();
		Assert.True(moves.IsPlaying("subir"));
		player.position = new Vector3(100, 0, 300);
		Engine.Step();
		// While "subir" is still playing, a press on the second button leaves it playing, but the
		// shared index still moves to 1.
		Assert.True(moves.IsPlaying("subir"));
		Assert.Equal(1, manager.CurrentAnimation);

		Engine.Step(60);
		player.position = Far;
		Engine.Step();
		player.position = new Vector3(100, 0, 300);
		Engine.Step();
		Assert.True(moves.IsPlaying("bajar"));
		// The index goes 1 + 1 = 2, which wraps to 0 over the two clips, and "bajar" plays.
		Assert.Equal(0, manager.CurrentAnimation);
	}

	[Fact]
	public void HintWaitsForItsKeyOrAMouseSweep()
	{
		CAventura game = Level.Enter();
		Hint Make(string name, Hint.HintTypeEnum type)
		{
			GameObject g = new GameObject(name);
			Hint hint = (Hint)g.AddComponent(typeof(Hint));
			hint.Show = true;
			hint.TextIndex = 51;
			hint.Tex = Scenes.Animated(name + "Icon");
			hint.HintType = type;
			hint.KeyboardKeysExpected = new[] { KeyCode.Space };
			hint.MouseButtonExpected = new[] { Hint.MouseButton.MoveLR };
			// No exclusions by default. Only the jump hint excludes the other hint.
			hint.HintsMutuamenteExcluyentes = new Hint[0];
			return hint;
		}
		Hint jump = Make("JumpHint", Hint.HintTypeEnum.Keyboard);
		Hint look = Make("LookHint", Hint.HintTypeEnum.Mouse);
		Hint other = Make("OtherHint", Hint.HintTypeEnum.Keyboard);
		other.KeyboardKeysExpected = new KeyCode[0];
		// The other hint has no keys of its own and is listed as exclusive with the jump hint.
		jump.HintsMutuamenteExcluyentes = new[] { other };
		Relay(jump.gameObject, Arrow("Arrow"));
		Engine.Step();
		// Only the jump hint's icon and caption show at first.
		Assert.True(Play.Drawn("JumpHintIcon"));
		Assert.Equal("Jump: Space", Utilidades.FadeingText.Caption);

		// The key is pressed and released over two steps.
		Input.SetKey(KeyCode.Space, true);
		Engine.Step();
		Input.SetKey(KeyCode.Space, false);
		Engine.Step();
		// Releasing Space removes the jump hint, hides the hint it excludes and fires its relay
		// once. The mouse hint is unaffected.
		Assert.False(jump);
		Assert.False(other.Show);
		Assert.False(Play.Drawn("OtherHintIcon"));
		Assert.Equal(Vector3.one, GameObject.Find("Arrow").transform.position);
		Assert.True(look);

		// Eight steps of moving right by 10 pixels each, from x 100 to 170, count as the
		// left-right sweep the look hint waits for.
		for (int i = 0; i < 8; i++)
		{
			Input.mousePosition = new Vector3(100 + i * 10, 200, 0);
			Engine.Step();
		}
		Assert.False(look);
	}
}
