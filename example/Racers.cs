// The cars (Prefabs/Racers/Racer1..3): stats from the project's data file, body, wheels, lights and colliders as the garage and the race use them.
using GameDataEditor;
using UnityEngine;

public static partial class Game {

	static partial void RegisterRacers() {
		for (int n = 1; n <= 3; n++) {
			// The loop variable is copied so that each lambda keeps its own car number (1, 2 or
			// 3); all three would otherwise share the one variable `n`, which is 4 once the loop
			// ends.
			int number = n;
			Filler.Prefab<Racer>("Prefabs/Racers/Racer" + number, r => {
				Car(r, number);
				// a crash at the front ends the run; the scripts find the rest (skidmarks, collision effects) themselves
				BoxCollider front = Part<BoxCollider>(r, "CrashedCollider", Vector3.zero);
				front.gameObject.AddComponent<crashedcollider>();
				front.gameObject.layer = TrafficRacerLayersAndTags.RacerLayer;
				front.isTrigger = true;
				front.center = new Vector3(0f, 0.7f, 2f);
				front.size = new Vector3(1.6f, 1f, 0.4f);
				Filler.Leave(r, "skidmarks", "hitGuardParticleSystem", "hitNpcParticleSystem", "bodyMeshCollider");
			});
		}
	}

	static void Car(Racer r, int number) {
		// The data file is loaded again for each car, once per prefab.
		GDEDataManager.Init("gde_data");
		GDEVehiclePerformance2Data data;
		// The record keys are "Racer1" to "Racer3". The boolean result is not checked, so `data`
		// stays null when the key is absent.
		DictionaryExtensions.TryGetCustom<string, object, GDEVehiclePerformance2Data>(GDEDataManager.DataDictionary, "Racer" + number, out data);
		Performance p = new Performance();
		p.Parse(data);
		p.id = number;
		// Only car 1 starts unlocked.
		p.unlock = number == 1;
		// Each unlock-flag array is as long as the level or price array it belongs to, with just
		// its first entry unlocked.
		p.engineUnlockFlagArray = Unlocked(p.engineMaxSpeedArray.Length);
		p.handlingUnlockFlagArray = Unlocked(p.handlingMaxSpeedArray.Length);
		p.brakingUnlockFlagArray = Unlocked(p.brakingSpeedArray.Length);
		p.frameUnlockFlagArray = Unlocked(p.frameArray.Length);
		p.bodyColorUnlockFlagArray = Unlocked(p.bodyColorUnlockMenoyArray.Length);
		p.wheelUnlockFlagArray = Unlocked(p.wheelUnlockMenoyArray.Length);
		// Four body colours and four placeholder wheel meshes, Wheel0 to Wheel3.
		// AppearanceRefit.Refit clamps its indexes into these arrays.
		p.bodyColorGradeArray = new[] { new Color(1f, 0f, 0f), Color.blue, Color.white, Color.black };
		p.wheelMeshArray = new Mesh[4];
		for (int i = 0; i < 4; i++) {
			p.wheelMeshArray[i] = new Mesh { name = "Wheel" + i };
		}
		r.performance = p;
		r.vehicleExhaustType = ExhaustType.HighSpeedFireAndLowSpeedSmoke;

		r.gameObject.layer = TrafficRacerLayersAndTags.RacerLayer;
		r.gameObject.AddComponent<Rigidbody>();
		r.racerBoxCollider = r.gameObject.AddComponent<BoxCollider>();
		// A center at y 0.7 with a height of 1.4 puts the bottom of the box at y 0 and the top at
		// 1.4.
		r.racerBoxCollider.center = new Vector3(0f, 0.7f, 0f);
		r.racerBoxCollider.size = new Vector3(1.8f, 1.4f, 4.4f);
		r.racerBoxTrigger = Part<BoxCollider>(r, "RacerBoxTrigger", Vector3.zero);
		r.racerBoxTrigger.gameObject.layer = TrafficRacerLayersAndTags.RacerLayer;
		// This runs only once both racerBoxCollider and racerBoxTrigger are assigned.
		r.InitRacerBoxColliderAndTrigger();

		r.body = Part<Transform>(r, "Body", Vector3.zero);
		Transform pivot = Part<Transform>(r.body, "BodyPivot", Vector3.zero);
		// `D2` pads the number, so car 1's part is named "01Body".
		Renderer paint = Part<MeshRenderer>(pivot, number.ToString("D2") + "Body", Vector3.zero);
		paint.sharedMaterials = new[] { new Material { name = "Body" }, new Material { name = "Window" } };
		r.appearanceRefit = Part<AppearanceRefit>(r, "AppearanceRefit", Vector3.zero);
		// The recorded indexes match the material slots set above: 0 is the body material and 1 is
		// the window. Refit recolours bodyMaterial[0], which is slot 0 of this renderer.
		r.appearanceRefit.bodyMaterial.Add(paint.sharedMaterials[0]);
		r.appearanceRefit.bodyRenders.Add(paint);
		r.appearanceRefit.bodyMaterialIndexs.Add(0);
		r.appearanceRefit.windowMaterial.Add(paint.sharedMaterials[1]);
		r.appearanceRefit.windowRenders.Add(paint);
		r.appearanceRefit.windowMaterialIndexs.Add(1);

		Transform lens = Part<Transform>(pivot, "Lens", Vector3.zero);
		// The head flares sit at z 2.2, the front end of the box collider, and the brake flares at
		// -2.2, the rear end. Both pairs are at x ±0.6.
		r.headLens = new[] { Part<LensFlare>(lens, "HeadLensFlareL", new Vector3(-0.6f, 0.6f, 2.2f)), Part<LensFlare>(lens, "HeadLensFlareR", new Vector3(0.6f, 0.6f, 2.2f)) };
		r.brakeLens = new[] { Part<LensFlare>(lens, "BrakeLensFlareL", new Vector3(-0.6f, 0.6f, -2.2f)), Part<LensFlare>(lens, "BrakeLensFlareR", new Vector3(0.6f, 0.6f, -2.2f)) };
		r.headLensFlareLightOnIntensity = r.brakeLensFlareLightOnIntensity = 1f;
		r.lowBeam = Part<Light>(r.body, "LowBeam", new Vector3(0f, 0.6f, 2.3f)).gameObject;
		r.highBeam = Part<Light>(r.body, "HighBeam", new Vector3(0f, 0.6f, 2.3f)).gameObject;
		r.brakeLights = new[] { Part<Transform>(r.body, "BrakeLightL", new Vector3(-0.6f, 0.6f, -2.2f)).gameObject, Part<Transform>(r.body, "BrakeLightR", new Vector3(0.6f, 0.6f, -2.2f)).gameObject };
		r.warningLights = new[] { Part<Transform>(r.body, "WarningLightL", new Vector3(-0.7f, 0.6f, -2.2f)).gameObject, Part<Transform>(r.body, "WarningLightR", new Vector3(0.7f, 0.6f, -2.2f)).gameObject };
		// Turn lights and wheel brakes get empty arrays rather than null.
		r.turnLeftTLights = new GameObject[0];
		r.turnRightLights = new GameObject[0];
		// This is called after every light field above has been set.
		r.InitLightTransforms();

		Transform exhausts = Part<Transform>(pivot, "Exhausts", new Vector3(0f, 0.3f, -2.2f));
		r.fireExhaust = new[] { Part<ParticleSystem>(exhausts, "FireExhaust", Vector3.zero) };
		r.smokeExhaust = new[] { Part<ParticleSystem>(exhausts, "SmokeExhaust", Vector3.zero) };
		r.engineDamagedSmoke = new[] { Part<ParticleSystem>(exhausts, "engineDamagedSmoke", Vector3.zero) };
		r.changeGearExhaust = new[] { Part<ParticleSystem>(exhausts, "ChangeGearExhaust", Vector3.zero) };

		Transform wheels = Part<Transform>(r, "Wheels", Vector3.zero);
		r.frontWheels = new[] { Part<MeshFilter>(wheels, "WheelFrontLeft", new Vector3(-0.8f, 0.35f, 1.4f)).transform, Part<MeshFilter>(wheels, "WheelFrontRight", new Vector3(0.8f, 0.35f, 1.4f)).transform };
		r.rearWheels = new[] { Part<MeshFilter>(wheels, "WheelRealLeft", new Vector3(-0.8f, 0.35f, -1.4f)).transform, Part<MeshFilter>(wheels, "WheelRealRight", new Vector3(0.8f, 0.35f, -1.4f)).transform };
		r.skidWheels = new WheelSkidmarks[2];
		for (int i = 0; i < 2; i++) {
			// wheelMeshFilters follows the order front left, front right, rear left, rear right,
			// so the front wheel i goes to slot i and the rear wheel i to slot i + 2. Only the
			// rear wheels get skidmarks.
			r.appearanceRefit.wheelMeshFilters[i] = r.frontWheels[i].GetComponent<MeshFilter>();
			r.appearanceRefit.wheelMeshFilters[i + 2] = r.rearWheels[i].GetComponent<MeshFilter>();
			r.skidWheels[i] = r.rearWheels[i].gameObject.AddComponent<WheelSkidmarks>();
			r.skidWheels[i].isRearWheel = true;
		}
		r.wheelBrakes = new Transform[0];
		r.shadowSprite = Part<Transform>(r, "Shadow", new Vector3(0.2f, 0.01f, -0.2f));
		// This comes last, after the body, wheels and shadow are in place.
		r.InitPropertyLocation();
	}

	/// <summary>
	/// Returns `count` flags with only the first one true, for example 3 gives true, false, false.
	/// `count` must be at least 1, because flags[0] on an empty array throws.
	/// </summary>
	static bool[] Unlocked(int count) {
		bool[] flags = new bool[count];
		flags[0] = true;
		return flags;
	}

	// A named part of a car at a local position, with its component (a plain Transform for an empty part).
	static T Part<T>(Component parent, string name, Vector3 localPosition) where T : Component {
		GameObject part = new GameObject(name);
		// The parent is set first so that the next line's position is relative to the parent.
		// Setting the parent afterwards would keep the world position instead.
		part.transform.parent = parent.transform;
		part.transform.localPosition = localPosition;
		// A Transform cannot be added with AddComponent, since every GameObject already has one,
		// so the existing one is returned. The cast goes through Component because C# cannot cast
		// Transform to T directly.
		return typeof(T) == typeof(Transform) ? (T)(Component)part.transform : part.AddComponent<T>();
	}
}
