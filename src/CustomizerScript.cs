/*
 * Builds and dresses the characters of a match scene. Each public Load method instantiates a body
 * prefab from Resources under a fixed holder object, attaches a random hair prefab to its head
 * bone, then calls AddMaterials, which reads both teams' appearance data and assigns hair, kit,
 * shoe and skin materials in that order. The steps share state through fields: the last hair
 * instance, the stored heights and Turn. They find body parts again by the clone's name under its
 * holder. It also sets the ball material and tints spectator sprites from the team texture.
 */
using UnityEngine;

public class CustomizerScript : MonoBehaviour {

    public GameObject mBall;
    /// <summary>
    /// Holder objects set in the Inspector; each loaded character is parented under one of them,
    /// and the material steps later find its parts by path below that holder.
    /// </summary>
    public GameObject mPlayerKicker;
    public GameObject mAIKicker;
    public GameObject mAIGK;
    public GameObject mPlayerGK;
    public GameObject mCutsceneGK;
    public GameObject mCutScenePlayer1;
    public GameObject mCutScenePlayer2;
    public GameObject mCutScenePlayer3;
    public GameObject mCutScenePlayer4;

    /// <summary>
    /// Last hair instance created by a LoadHairPrefab method; AddHairMaterial colours whatever this
    /// holds, so a hair load must come before each AddMaterials call.
    /// </summary>
    private GameObject Hair;

    /// <summary>
    /// Appearance data for the player's team and the opposing team, refreshed from TeamContainer at
    /// the start of every AddMaterials call.
    /// </summary>
    private ContinentForAppearance continentForAppearance;
    private ContinentForAppearance opposingContinentForAppearance;

    /// <summary>
    /// Height strings such as "85" pick both the body prefab, e.g. "Characters/PlayerKickerP85",
    /// and the matching hair folder "Hairs/P85"; the material steps reuse them to rebuild the clone
    /// path, so they must still hold the value used at load time.
    /// </summary>
    private string PlayerKickerCharacterHeight;
    private string AIKickerCharacterHeight;
    private string BlockHeight;

    /// <summary>
    /// Number of hair variants per height; hair picks draw from 1 to this value inclusive.
    /// </summary>
    private int HairNumber = 4; 

    /// <summary>
    /// Side whose look a block takes: "Ball" dresses blocks with the opposing team's kit and
    /// colours, "GK" with the player's team's; any other value matches neither branch.
    /// </summary>
    public string Turn = "Ball";

    /// <summary>
    /// Order matters: appearance data is read first because the hair and skin steps index into it,
    /// and the hair step colours the Hair instance set by the preceding load.
    /// </summary>
    private void AddMaterials(string characterType, string KickerType = "", GameObject block = null, bool bIsCutScene = false, string cutScenePlayer = "" )
    {
        ChooseContinentForAppearance();
        AddHairMaterial(characterType, KickerType);
        AddBodyKit(characterType, KickerType, block, bIsCutScene, cutScenePlayer);
        AddShoeMaterial(characterType, KickerType, block, bIsCutScene, cutScenePlayer);
        AddSkinMaterial(characterType, KickerType, block, bIsCutScene, cutScenePlayer);
    }

    public void LoadBallMaterials()
    {
        // Material name is "Ball" plus GameProperties.BallNumber, e.g. number 2 loads the material
        // "Ball2".
        mBall.renderer.material = Resources.Load("Ball" + GameProperties.BallNumber, typeof(Material)) as Material;
    }

    public void customizeSpectators(GameObject Spectators)
    {
        // Texture path is "MaterialTextures/" plus the team name; the single pixel at (256, 256)
        // gives one flat colour for every spectator's clothing.
        Texture2D teamTexture = Resources.Load("MaterialTextures/" + GameProperties.team, typeof(Texture2D)) as Texture2D;
        Color clothColor = teamTexture.GetPixel(256, 256);

        // spectators: iterate over immediate children searching "SpectatorAnimation"
        for(int i = 0; i < Spectators.transform.GetChildCount(); i++)
        {
            GameObject SpectatorAnimation = Spectators.transform.GetChild(i).gameObject;
            if (SpectatorAnimation.name == "SpectatorAnimation")
            {
                // Each matched child must have a ClothAnimation child with a SpriteRenderer, since
                // FindChild gives null when no child has that name and the .gameObject access then
                // throws.
                GameObject SpectatorClothAnimation = SpectatorAnimation.transform.FindChild("ClothAnimation").gameObject;
                SpectatorClothAnimation.GetComponent<SpriteRenderer>().color = clothColor;
                // make it dark in futsal nighttime
                if (GameProperties.location == "Futsal01Night"
                    || GameProperties.location == "Futsal02Night"
                    || GameProperties.location == "Futsal03Night"
                    || GameProperties.location == "Futsal04Night")
                {
                    GameObject SpectatorBodyAnimation = SpectatorAnimation.transform.FindChild("BodyAnimation").gameObject;
                    // A SpriteRenderer colour multiplies the sprite, so the 130 grey here darkens
                    // bodies more than the 190 grey used at other venues.
                    SpectatorBodyAnimation.GetComponent<SpriteRenderer>().color = new Color32(130, 130, 130, 255);
                }
                else
                {
                    GameObject SpectatorBodyAnimation = SpectatorAnimation.transform.FindChild("BodyAnimation").gameObject;
                    SpectatorBodyAnimation.GetComponent<SpriteRenderer>().color = new Color32(190, 190, 190, 255);
                }
            }
        }


    }

    public void LoadCutsceneGKPrefab()
    {
        // The cutscene keeper reuses the player-side keeper prefab, whose name is
        // "<locationType>_<playMode>PlayerGK" under Characters.
        GameObject GK = (GameObject)Instantiate(Resources.Load("Characters/" + GameProperties.locationType + "_" + GameProperties.playMode + "PlayerGK"));
        LoadHairPrefabAndAttachToGK(GK);
        GK.transform.parent = mCutsceneGK.transform;
        GK.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        GK.transform.localRotation = Quaternion.identity;

        // "AIKicker" selects the player's own keeper branch in every material step, and the true
        // flag routes the lookups to mCutsceneGK instead of mPlayerGK.
        AddMaterials("GK", "AIKicker", null, true, string.Empty);
    }

    public void LoadCutscenePlayerPrefab(string cutscenePlayer)
    {
        // Each of the four names gets the same body at the fixed height "85" under its own holder,
        // and any other name loads nothing. The fixed height also overwrites
        // PlayerKickerCharacterHeight, which later player-kicker material lookups read.
        if (cutscenePlayer == "Player1")
        {
            PlayerKickerCharacterHeight = "85";
            GameObject Player = (GameObject)Instantiate(Resources.Load("Characters/PlayerKickerP" + PlayerKickerCharacterHeight));
            LoadHairPrefabAndAttachToCharacter(Player, "PlayerKicker");
            Player.transform.parent = mCutScenePlayer1.transform;
            Player.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            Player.transform.localRotation = Quaternion.identity;

            // cutscenePlayer is passed on so the kit, shoe and skin steps search under the same
            // holder.
            AddMaterials("Player", "PlayerKicker", null, true, cutscenePlayer);
        }
        else if (cutscenePlayer == "Player2")
        {
            PlayerKickerCharacterHeight = "85";
            GameObject Player = (GameObject)Instantiate(Resources.Load("Characters/PlayerKickerP" + PlayerKickerCharacterHeight));
            LoadHairPrefabAndAttachToCharacter(Player, "PlayerKicker");
            Player.transform.parent = mCutScenePlayer2.transform;
            Player.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            Player.transform.localRotation = Quaternion.identity;

            AddMaterials("Player", "PlayerKicker", null, true, cutscenePlayer);
        }
        else if (cutscenePlayer == "Player3")
        {
            PlayerKickerCharacterHeight = "85";
            GameObject Player = (GameObject)Instantiate(Resources.Load("Characters/PlayerKickerP" + PlayerKickerCharacterHeight));
            LoadHairPrefabAndAttachToCharacter(Player, "PlayerKicker");
            Player.transform.parent = mCutScenePlayer3.transform;
            Player.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            Player.transform.localRotation = Quaternion.identity;

            AddMaterials("Player", "PlayerKicker", null, true, cutscenePlayer);
        }
        else if (cutscenePlayer == "Player4")
        {
            PlayerKickerCharacterHeight = "85";
            GameObject Player = (GameObject)Instantiate(Resources.Load("Characters/PlayerKickerP" + PlayerKickerCharacterHeight));
            LoadHairPrefabAndAttachToCharacter(Player, "PlayerKicker");
            Player.transform.parent = mCutScenePlayer4.transform;
            Player.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            Player.transform.localRotation = Quaternion.identity;

            AddMaterials("Player", "PlayerKicker", null, true, cutscenePlayer);
        }
    }

    public void LoadGKPrefabs(string KickerType = "")
    {
        // The keeper faces the kicker: an AI kicker means the player keeps goal, so the player
        // keeper prefab goes under mPlayerGK, while a player kicker gets the AI keeper under
        // mAIGK.
        if (KickerType == "AIKicker")
        {
            GameObject GK = (GameObject)Instantiate(Resources.Load("Characters/" + GameProperties.locationType + "_" + GameProperties.playMode + "PlayerGK"));
            LoadHairPrefabAndAttachToGK(GK);
            GK.transform.parent = mPlayerGK.transform;
            GK.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            GK.transform.localRotation = Quaternion.identity;
        }
        else if (KickerType == "PlayerKicker")
        {
            GameObject GK = (GameObject)Instantiate(Resources.Load("Characters/" + GameProperties.locationType + "_" + GameProperties.playMode + "AIGK"));
            LoadHairPrefabAndAttachToGK(GK);
            GK.transform.parent = mAIGK.transform;
            GK.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            GK.transform.localRotation = Quaternion.identity;
        }

        // KickerType tells each material step which keeper holder to search and whose colours to
        // use.
        AddMaterials("GK", KickerType);
    }

    public GameObject LoadBlockPrefabs(string blockHeight)
    {
        // Stored so the hair load picks the "Hairs/P<height>" folder that matches the block body.
        BlockHeight = blockHeight;

        GameObject block = (GameObject)Instantiate(Resources.Load("Characters/BlockP" + BlockHeight));
        LoadHairPrefabAndAttachToBlock(block);
        // The block gets no parent here, so these set its world position and rotation; the caller
        // receives the block and places it.
        block.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        block.transform.localRotation = Quaternion.identity;

        // The block is passed in directly because it sits under no fixed holder; its parts are
        // found as "kit", "shoes" and "body" right below it.
        AddMaterials("Block",string.Empty,block);
        return block;
    }

    public void LoadCharacterPrefabs(string characterHeight,string KickerType = "")
    {
        // Each branch stores the height before the hair load, because that load reads the stored
        // field rather than the argument; a KickerType other than the two names does nothing.
        if (KickerType == "PlayerKicker")
        {
            PlayerKickerCharacterHeight = characterHeight;
            GameObject Player = (GameObject)Instantiate(Resources.Load("Characters/PlayerKickerP" + PlayerKickerCharacterHeight));
            LoadHairPrefabAndAttachToCharacter(Player, KickerType);
            Player.transform.parent = mPlayerKicker.transform;
            Player.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            Player.transform.localRotation = Quaternion.identity;

            AddMaterials("Player", KickerType);
        }
        else if (KickerType == "AIKicker")
        {
            AIKickerCharacterHeight = characterHeight;
            GameObject Player = (GameObject)Instantiate(Resources.Load("Characters/AIKickerP" + AIKickerCharacterHeight));
            LoadHairPrefabAndAttachToCharacter(Player, KickerType);
            Player.transform.parent = mAIKicker.transform;
            Player.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            Player.transform.localRotation = Quaternion.identity;

            AddMaterials("Player", KickerType);
        }
    }

    private void LoadHairPrefabAndAttachToGK(GameObject Character)
    {
        // Integer Random.Range excludes the upper bound, so with HairNumber 4 the choice is 1 to
        // 4.
        int choice = UnityEngine.Random.Range(1, HairNumber + 1);

        // Keeper hair always comes from the 85 folder, e.g. choice 3 loads "Hairs/P85/hair_3_85".
        Hair = (GameObject)Instantiate(Resources.Load("Hairs/P85/hair_" + choice + "_85"));
        // Parenting the hair to the head-top bone makes it follow the head's animation; the body
        // prefab must contain that bone path.
        Hair.transform.parent = Character.transform.Find(GenerateChildName());
    }

    private void LoadHairPrefabAndAttachToBlock(GameObject Character)
    {
        int choice = UnityEngine.Random.Range(1, HairNumber + 1);

        // With BlockHeight "85" and choice 2, this loads "Hairs/P85/hair_2_85".
        Hair = (GameObject)Instantiate(Resources.Load("Hairs/P" + BlockHeight + "/hair_" + choice + "_" + BlockHeight));
        Hair.transform.parent = Character.transform.Find(GenerateChildName());
    }

    private void LoadHairPrefabAndAttachToCharacter(GameObject Character, string KickerType)
    {
        int choice = UnityEngine.Random.Range(1, HairNumber + 1);

        // Reads the stored height of the matching kicker side, which LoadCharacterPrefabs and
        // LoadCutscenePlayerPrefab set just before calling.
        if (KickerType == "PlayerKicker")
        {
            Hair = (GameObject)Instantiate(Resources.Load("Hairs/P" + PlayerKickerCharacterHeight + "/hair_" + choice + "_" + PlayerKickerCharacterHeight));
        }
        else if (KickerType == "AIKicker")
        {
            Hair = (GameObject)Instantiate(Resources.Load("Hairs/P" + AIKickerCharacterHeight + "/hair_" + choice + "_" + AIKickerCharacterHeight));
        }
        
        Hair.transform.parent = Character.transform.Find(GenerateChildName());
    }

    private void ChooseContinentForAppearance()
    {
        // Both teams are looked up on every call; the first drives own-side characters and the
        // second drives the other side.
        continentForAppearance = TeamContainer.mTeamDictionary[GameProperties.team].mContinentForAppearance;
        opposingContinentForAppearance = TeamContainer.mTeamDictionary[GameProperties.opposingTeam].mContinentForAppearance;
    }

    private string ChooseHairColor(string characterType , string KickerType = "")
    {
        // Both indices are drawn on each call, and each list needs at least one entry, since the
        // index runs from 0 to Count - 1, e.g. 0 to 2 for three colours.
        int playerHairColorDataLength = continentForAppearance.HairColor.Count;
        int opposingPlayerHairColorDataLength = opposingContinentForAppearance.HairColor.Count;

        int playerRandomChoice = UnityEngine.Random.Range(0, playerHairColorDataLength);
        int opposingPlayerRandomChoice = UnityEngine.Random.Range(0, opposingPlayerHairColorDataLength);

        // Own-team colours go to the player kicker, to the player's keeper (a GK facing an AI
        // kicker) and to blocks when Turn is "GK"; the opposing team covers the mirror cases.
        if (characterType == "Player")
        {
            if (KickerType == "PlayerKicker")
            {
                return (continentForAppearance.HairColor[playerRandomChoice]);
            }
            else if (KickerType == "AIKicker")
            {
                return (opposingContinentForAppearance.HairColor[opposingPlayerRandomChoice]);
            }
        }
        else if (characterType == "Block")
        {
            if (Turn == "Ball")
            {
                return (opposingContinentForAppearance.HairColor[opposingPlayerRandomChoice]);
            }
            else if(Turn == "GK")
            {
                return (continentForAppearance.HairColor[playerRandomChoice]);
            }
        }
        else if (characterType == "GK")
        {
            if (KickerType == "PlayerKicker")
            {
                return (opposingContinentForAppearance.HairColor[opposingPlayerRandomChoice]);
            }
            else if (KickerType == "AIKicker")
            {
                return (continentForAppearance.HairColor[playerRandomChoice]);
            }
        }
        // Reached when no branch matches, such as an unknown character type or Turn value.
        return string.Empty;
    }

    private string ChooseBodyColor(string characterType, string KickerType = "")
    {
        // Uses the same side rules as ChooseHairColor, applied to the BodyColor lists; the
        // returned string is a material resource name.
        int playerBodyColorDataLength = continentForAppearance.BodyColor.Count;
        int opposingPlayerBodyColorDataLength = opposingContinentForAppearance.BodyColor.Count;

        int playerRandomChoice = UnityEngine.Random.Range(0, playerBodyColorDataLength);
        int opposingPlayerRandomChoice = UnityEngine.Random.Range(0, opposingPlayerBodyColorDataLength);

        if (characterType == "Player")
        {
            if (KickerType == "PlayerKicker")
            {
                return (continentForAppearance.BodyColor[playerRandomChoice]);
            }
            else if (KickerType == "AIKicker")
            {
                return (opposingContinentForAppearance.BodyColor[opposingPlayerRandomChoice]);
            }
        }
        else if (characterType == "Block")
        {
            if (Turn == "Ball")
            {
                return (opposingContinentForAppearance.BodyColor[opposingPlayerRandomChoice]);
            }
            else if (Turn == "GK")
            {
                return (continentForAppearance.BodyColor[playerRandomChoice]);
            }
        }
        else if (characterType == "GK")
        {
            if (KickerType == "PlayerKicker")
            {
                return (opposingContinentForAppearance.BodyColor[opposingPlayerRandomChoice]);
            }
            else if (KickerType == "AIKicker")
            {
                return (continentForAppearance.BodyColor[playerRandomChoice]);
            }
        }
        return string.Empty;
    }

    private string GenerateChildName()
    {
        // Bone path from the rig root down to the head's top joint; every hair prefab is attached
        // there.
        return "Hips/Spine/Spine1/Spine2/Neck/Head/HeadTop_End";
    }

    public void AddHairMaterial(string characterType, string KickerType)
    {
        // The chosen hair colour string is used as the material's resource path.
        Material Hairs = Resources.Load(ChooseHairColor(characterType, KickerType), typeof(Material)) as Material;
        Hair.renderer.material = Hairs;
    }
    
    public void AddBodyKit(string characterType, string KickerType = "", GameObject block = null, bool bIsCutScene = false, string cutScenePlayer = "")
    {
        // Stays null when no branch loads a material, e.g. a block when Turn is neither "Ball" nor
        // "GK".
        Material BodyKit = null;

        if (characterType == "Player")
        {
            if (KickerType == "PlayerKicker")
            {
                // Practice mode dresses the player kicker in one shared kit; otherwise the kit
                // name is the team name plus "Kit".
                if(GameProperties.gameMode == "practice")
                    BodyKit = Resources.Load("PracticeKit", typeof(Material)) as Material;
                else
                    BodyKit = Resources.Load(GameProperties.team + "Kit", typeof(Material)) as Material;

                // The path relies on Unity naming instances with a "(Clone)" suffix, e.g. height
                // "85" gives "PlayerKickerP85(Clone)/kit" under the holder.
                if (!bIsCutScene)
                    mPlayerKicker.transform.Find("PlayerKickerP" + PlayerKickerCharacterHeight + "(Clone)/kit").renderer.material = BodyKit;
                else
                {
                    if(cutScenePlayer == "Player1")
                        mCutScenePlayer1.transform.Find("PlayerKickerP" + PlayerKickerCharacterHeight + "(Clone)/kit").renderer.material = BodyKit;
                    else if (cutScenePlayer == "Player2")
                        mCutScenePlayer2.transform.Find("PlayerKickerP" + PlayerKickerCharacterHeight + "(Clone)/kit").renderer.material = BodyKit;
                    else if (cutScenePlayer == "Player3")
                        mCutScenePlayer3.transform.Find("PlayerKickerP" + PlayerKickerCharacterHeight + "(Clone)/kit").renderer.material = BodyKit;
                    else if (cutScenePlayer == "Player4")
                        mCutScenePlayer4.transform.Find("PlayerKickerP" + PlayerKickerCharacterHeight + "(Clone)/kit").renderer.material = BodyKit;
                }
            }   
            else if (KickerType == "AIKicker")
            {
                BodyKit = Resources.Load(GameProperties.opposingTeam + "Kit", typeof(Material)) as Material;
                mAIKicker.transform.Find("AIKickerP" + AIKickerCharacterHeight + "(Clone)/kit").renderer.material = BodyKit;
            }
        }
        else if (characterType == "Block")
        {
            if (Turn == "Ball")
            {
                BodyKit = Resources.Load(GameProperties.opposingTeam + "Kit", typeof(Material)) as Material;
            }
            else if (Turn == "GK")
            {
                BodyKit = Resources.Load(GameProperties.team + "Kit", typeof(Material)) as Material;
            }
            block.transform.Find("kit").renderer.material = BodyKit;
        }

        else if (characterType == "GK")
        {
            if (KickerType == "PlayerKicker")
            {
                // Keeper kits follow the continent, not the team: "GKKit" plus the ContinentName
                // of the side the keeper belongs to.
                BodyKit = Resources.Load("GKKit" + opposingContinentForAppearance.ContinentName, typeof(Material)) as Material;
                mAIGK.transform.Find(GameProperties.locationType + "_" + GameProperties.playMode + "AIGK(Clone)/kit").renderer.material = BodyKit;
            }
            else if (KickerType == "AIKicker")
            {
                BodyKit = Resources.Load("GKKit" + continentForAppearance.ContinentName, typeof(Material)) as Material;
                if (!bIsCutScene)
                    mPlayerGK.transform.Find(GameProperties.locationType + "_" + GameProperties.playMode + "PlayerGK(Clone)/kit").renderer.material = BodyKit;
                else
                    mCutsceneGK.transform.Find(GameProperties.locationType + "_" + GameProperties.playMode + "PlayerGK(Clone)/kit").renderer.material = BodyKit;
            }
        }
    }

    public void AddShoeMaterial(string characterType, string KickerType = "", GameObject block = null, bool bIsCutScene = false, string cutScenePlayer = "")
    {
        // Shoes are random per character: Range(1, 4) yields 1 to 3, loading "bot1" to "bot3", and
        // the same material goes to whichever branch matches.
        int choice = UnityEngine.Random.Range(1, 4);
        Material Shoes = Resources.Load("bot" + choice, typeof(Material)) as Material;

        if (characterType == "Player")
        {
            if (KickerType == "PlayerKicker")
            {
                if (!bIsCutScene)
                    mPlayerKicker.transform.Find("PlayerKickerP" + PlayerKickerCharacterHeight + "(Clone)/shoes").renderer.material = Shoes;
                else
                {
                    if (cutScenePlayer == "Player1")
                        mCutScenePlayer1.transform.Find("PlayerKickerP" + PlayerKickerCharacterHeight + "(Clone)/shoes").renderer.material = Shoes;
                    else if (cutScenePlayer == "Player2")
                        mCutScenePlayer2.transform.Find("PlayerKickerP" + PlayerKickerCharacterHeight + "(Clone)/shoes").renderer.material = Shoes;
                    else if (cutScenePlayer == "Player3")
                        mCutScenePlayer3.transform.Find("PlayerKickerP" + PlayerKickerCharacterHeight + "(Clone)/shoes").renderer.material = Shoes;
                    else if (cutScenePlayer == "Player4")
                        mCutScenePlayer4.transform.Find("PlayerKickerP" + PlayerKickerCharacterHeight + "(Clone)/shoes").renderer.material = Shoes;
                }
            }  
            else if (KickerType == "AIKicker")
            {
                mAIKicker.transform.Find("AIKickerP" + AIKickerCharacterHeight + "(Clone)/shoes").renderer.material = Shoes;
            }
        }
        else if (characterType == "Block")
        {
            block.transform.Find("shoes").renderer.material = Shoes;
        }
        else if (characterType == "GK")
        {
            if (KickerType == "PlayerKicker")
            {
                mAIGK.transform.Find(GameProperties.locationType + "_" + GameProperties.playMode + "AIGK(Clone)/shoes").renderer.material = Shoes;
            }
            else if (KickerType == "AIKicker")
            {
                if (!bIsCutScene)
                    mPlayerGK.transform.Find(GameProperties.locationType + "_" + GameProperties.playMode + "PlayerGK(Clone)/shoes").renderer.material = Shoes;
                else
                    mCutsceneGK.transform.Find(GameProperties.locationType + "_" + GameProperties.playMode + "PlayerGK(Clone)/shoes").renderer.material = Shoes;
            }
        }
    }

    public void AddSkinMaterial(string characterType, string KickerType , GameObject block = null, bool bIsCutScene = false, string cutScenePlayer = "")
    {
        // The skin material is chosen before branching, using the same side rules as the kit.
        Material Skins = Resources.Load(ChooseBodyColor(characterType, KickerType), typeof(Material)) as Material;

        if (characterType == "Player")
        {
            if (KickerType == "PlayerKicker")
            {
                if (!bIsCutScene)
                    mPlayerKicker.transform.Find("PlayerKickerP" + PlayerKickerCharacterHeight + "(Clone)/body").renderer.material = Skins;
                else 
                {
                    if (cutScenePlayer == "Player1")
                        mCutScenePlayer1.transform.Find("PlayerKickerP" + PlayerKickerCharacterHeight + "(Clone)/body").renderer.material = Skins;
                    else if (cutScenePlayer == "Player2")
                        mCutScenePlayer2.transform.Find("PlayerKickerP" + PlayerKickerCharacterHeight + "(Clone)/body").renderer.material = Skins;
                    else if (cutScenePlayer == "Player3")
                        mCutScenePlayer3.transform.Find("PlayerKickerP" + PlayerKickerCharacterHeight + "(Clone)/body").renderer.material = Skins;
                    else if (cutScenePlayer == "Player4")
                        mCutScenePlayer4.transform.Find("PlayerKickerP" + PlayerKickerCharacterHeight + "(Clone)/body").renderer.material = Skins;
                }   
            }
            else if (KickerType == "AIKicker")
            {
                mAIKicker.transform.Find("AIKickerP" + AIKickerCharacterHeight + "(Clone)/body").renderer.material = Skins;
            }
        }
        else if (characterType == "Block")
        {
            block.transform.Find("body").renderer.material = Skins;
        }
        else if (characterType == "GK")
        {
            if (KickerType == "PlayerKicker")
            {
                mAIGK.transform.Find(GameProperties.locationType + "_" + GameProperties.playMode + "AIGK(Clone)/body").renderer.material = Skins;
            }
            else if (KickerType == "AIKicker")
            {
                // As in the kit and shoe steps, the cutscene flag only matters for the player
                // keeper and the player kicker; the AI kicker and the AI keeper each use a single
                // holder.
                if (!bIsCutScene)
                    mPlayerGK.transform.Find(GameProperties.locationType + "_" + GameProperties.playMode + "PlayerGK(Clone)/body").renderer.material = Skins;
                else
                    mCutsceneGK.transform.Find(GameProperties.locationType + "_" + GameProperties.playMode + "PlayerGK(Clone)/body").renderer.material = Skins;
            }
        }
    }
}
