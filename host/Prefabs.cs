// The prefabs the editor would have saved, registered under the paths the scripts load. Art is a
// blank placeholder: a character is an empty object with an Animator, a particle an empty object.
using UnityEngine;
using static Make;

/// <summary>
/// Builds the shared prefabs: players, particles, road objects, the shadow and the shop product. It
/// then builds the menus and popups.
/// </summary>
static class Prefabs
{
	/// <summary>
	/// These statics are empty until Register runs, and Menus.Shop and Scene.Build read them, so
	/// Register must come first.
	/// </summary>
	public static GameObject Road, Step, Shadow, Product;
	public static clEnemyBase Zombie, Coin;

	public static void Register()
	{
		// Everything created between this line and the last one is made while Engine.PrefabMode is
		// true.
		Engine.PrefabMode = true;
		// One runner and one shop model per shop definition. The two-digit format gives "00" for 0
		// and "12" for 12.
		for (int i = 0; i < (int)clShopDefs.enDefs.COUNT; i++)
		{
			string n = i.ToString("00");
			GameObject runner = Obj("PlayerChar" + n);
			runner.AddComponent<Animator>();
			Resources.Register(clJumper.cPREFAB_PLAYERS_PATH + "PlayerChar" + n, runner);

			GameObject shop = Obj("Player_" + n);
			// With adds the component and runs the lambda at once. The lambda uses the captured
			// shop object to attach the animator and renderer.
			shop.With<clPlayerShop>(p =>
			{
				p.pAnimator = shop.AddComponent<Animator>();
				p.pRenderer = shop.AddComponent<Renderer>();
				p.pMaterial.Color = new Material();
				p.pMaterial.Greyscale = new Material();
			});
			Resources.Register(clSubShop.cPREFAB_PLAYERS_PATH + "Player_" + n, shop);
		}
		foreach (string particle in new[] { "MenuRewardCollect", "PhotoFlash" })
		{
			GameObject p = Obj("PAR_" + particle);
			p.AddComponent<ParticleSystem>();
			Resources.Register("Particles/PAR_" + particle, p);
		}

		// Zombie has two visual variants and life 10, and does not rotate. Coin has one variant
		// and life 1, spins, and is not counted as an enemy.
		Zombie = Enemy("Zombie", 2, 10f, false);
		Coin = Enemy("Coin", 1, 1f, true);
		Road = RoadBlock();
		Step = LadderStep();
		Shadow = Obj("Shadow");
		Shadow.With<clFadeShadow>(s => s.pSprite = Shadow.AddComponent<SpriteRenderer>());
		Product = StoreProduct();
		Menus.Register();
		Popups.Register();
		Engine.PrefabMode = false;
	}

	/// <summary>
	/// Variants must be at least 1, because the rotating object is taken from objects[0]. Each
	/// variant gets a JumpPivot 1.5 units up. The collider is centered at y 1, 1 unit tall for
	/// coins and 2 otherwise.
	/// </summary>
	static clEnemyBase Enemy(string name, int variants, float life, bool coin)
	{
		GameObject root = Obj(name);
		clEnemy_I e = root.AddComponent<clEnemy_I>();
		e.objects = new GameObject[variants];
		e.jumpPivots = new Transform[variants];
		for (int i = 0; i < variants; i++)
		{
			e.objects[i] = Obj(name + "Model" + i, root.transform);
			e.jumpPivots[i] = Obj("JumpPivot", e.objects[i].transform, 0, 1.5f).transform;
		}
		e.aimZone = Obj("Aim", root.transform, 0, 1).transform;
		e.shadowObject = Obj("Shadow", root.transform).transform;
		e.rotatingObj = e.objects[0].transform;
		e.doRotation = coin;
		e.rotationVector = new Vector3(0, 180, 0);
		e.defaultLife = life;
		e.bypassEnemyCount = coin;
		Collider c = root.AddComponent<Collider>();
		c.center = new Vector3(0, 1, 0);
		c.size = new Vector3(1, coin ? 1 : 2, 1);
		return e;
	}

	static GameObject RoadBlock()
	{
		GameObject root = Obj("Road");
		clRoadBlock b = root.AddComponent<clRoadBlock>();
		// Children counts are 2 roads, 2 fences, 2 props, 1 building and 3 rubble pieces.
		b.roadsArray = Children("Road", root, 2);
		b.fencesArray = Children("Fence", root, 2);
		b.sidePropsArray = Children("Prop", root, 2);
		b.buildingsArray = Children("Building", root, 1);
		b.rubbleArray = Children("Rubble", root, 3);
		b.enemyPivot = Obj("Enemies", root.transform).transform;
		b.particlesPivot = Obj("Particles", root.transform).transform;
		return root;
	}

	static Transform[] Children(string name, GameObject root, int count)
	{
		Transform[] r = new Transform[count];
		// Names are numbered from 0, so Children("Road", root, 2) yields "Road0" and "Road1".
		for (int i = 0; i < count; i++) r[i] = Obj(name + i, root.transform).transform;
		return r;
	}

	static GameObject LadderStep()
	{
		GameObject root = Obj("Step");
		clStep s = root.AddComponent<clStep>();
		s.nodeArray = new clNode[clMaestro.NODES_PER_STEP];
		// Node i sits at local x = i, so nodes are one unit apart.
		for (int i = 0; i < s.nodeArray.Length; i++) s.nodeArray[i] = Add<clNode>("Node " + i, root.transform, i);
		return root;
	}

	static GameObject StoreProduct()
	{
		GameObject root = Obj("Product");
		clSWBStoreProduct p = root.AddComponent<clSWBStoreProduct>();
		// The block item is a plain object created here. It is stored in the product and kept in b
		// for the lines below.
		clSWBStoreProduct.clBlockItem b = p.blockItem = new clSWBStoreProduct.clBlockItem();
		b.cover = Add<SpriteRenderer>("Cover", root.transform);
		b.ballTexture = Add<SpriteRenderer>("BallTexture", root.transform);
		b.playerPivot = Obj("PlayerPivot", root.transform);
		b.touchComponent = Button("Character", root.transform, 0, 0, "NTF_BLOCK_ITEM_TOUCH");
		b.notPurchasedPivot = Obj("Locked", root.transform);
		// The cost text is fixed at build time from the random-ball cost constant.
		b.txtCost = Text("Cost", b.notPurchasedPivot.transform, 0, -2, clSubShop.cRANDOM_BALL_COST.ToString());
		b.purchasedPivot = Obj("Owned", root.transform);
		b.facebookUnlock = Add<SpriteRenderer>("FacebookUnlock", root.transform, 0, -2);
		p.fbUnlockFader = b.facebookUnlock.gameObject.AddComponent<clMenuColorFader>();
		b.sharePivot = Obj("SharePivot", root.transform, 1, -2);
		b.shareScaler = b.sharePivot.AddComponent<clMenuScaler>();
		Button("ShareButton", b.sharePivot.transform, 0, 0, "NTF_SUB_SHOP_SHARE");
		return root;
	}
}
