/*
 * Keeps static registries of characters: one list of every character, players split into home and
 * away lists, NPCs, and a dictionary keyed by character id. Init must run before any other member,
 * because every collection starts out null. The add methods put a character into the lists and the
 * dictionary, and the remove methods share RemoveCharacter to take it back out. Lookups by
 * GameObject match on names, checking the object itself and then its direct parent. It also
 * averages player positions and picks distant points by raycasting in sampled directions.
 */
using UnityEngine;
using System.Collections.Generic;

public static class CharacterManager  {
	
	public static List<Character> AllCharacters { get { return allCharacters; } }
	private static List<Character> allCharacters = null;
	private static List<Player> allPlayers;
	private static List<Player> homeTeam;
	private static List<Player> awayTeam;
	/// <summary>
	/// Only the first character registered under a given CharacterId is stored; later ones with the
	/// same id still enter the lists but not this dictionary.
	/// </summary>
	private static Dictionary<int, Character> CharacterDictionary;
	private static List<NPC> npcs;
	private static int npcCounter;
	
	public static int AllPlayersCount { get {return allPlayers.Count; } }
	public static List<Player> AllPlayers { get { return allPlayers; } }
	public static List<Player> HomeTeam { get { return homeTeam; } }
	public static List<Player> AwayTeam { get { return awayTeam; } }

    //Methods
      
    public static void Init() {
		CharacterDictionary = new Dictionary<int, Character>();
		allCharacters = new List<Character>();
		allPlayers = new List<Player>();
		homeTeam = new List<Player>();
		awayTeam = new List<Player>();
		npcs = new List<NPC>();
		npcCounter = 0;
    }
	
	public static Character GetCharacter(int id) {
		if (CharacterDictionary.ContainsKey(id)) {
			return CharacterDictionary[id];
		}
		return null;
	}
	
	public static void AddNpc(NPC npc) {
		// Incremented on every add and reset only by Init, since RemoveNpc never lowers it, so
		// NpcCounter is a running total of additions rather than the current NPC count.
		npcCounter++;
		allCharacters.Add(npc);
		npcs.Add(npc);
		if (CharacterDictionary.ContainsKey(npc.CharacterId)) {
			Debug.LogWarning(string.Format("{0} id {1} already in character dicitonary!", npc.name, npc.CharacterId));
		} else {
			CharacterDictionary.Add(npc.CharacterId, npc);
		}
		GameGlobal.SceneScript.ClearMeshRenderer(npc.gameObject);
	}
	
	public static void RemoveNpc(NPC npc) {
		RemoveCharacter(npc);
		npcs.Remove(npc);
	}
	
	public static NPC GetNpc(GameObject gameObject) {
		foreach (NPC npc in npcs) {
			// The first NPC in list order wins, and only one parent level is checked, so a
			// collider on a child of the NPC's root object still resolves.
			if (npc.gameObject.name == gameObject.name || (gameObject.transform.parent != null && npc.gameObject.name == gameObject.transform.parent.gameObject.name)) {
				return npc;
			}
		}
		return null;
		
	}

	//Player methods
	
	public static void AddPlayer(Player player, bool isHomeTeam) {
		allCharacters.Add(player);
		allPlayers.Add(player);
		if (isHomeTeam) {
			homeTeam.Add(player);
			// These tags are what the raycast methods below test to ignore players.
			player.tag = "PlayerHome";
		} else {
			awayTeam.Add(player);
			player.tag = "PlayerAway";
		}
		
		if (CharacterDictionary.ContainsKey(player.CharacterId)) {
			Debug.LogWarning(string.Format("{0} id already in character dicitonary!", player.name));
		} else {
			CharacterDictionary.Add(player.CharacterId, player);
		}
    }
	
	public static void RemovePlayer(Player player) {
		RemoveCharacter(player);
		allPlayers.Remove(player);
		homeTeam.Remove(player);
		awayTeam.Remove(player);
	}
	
	public static void RemoveCharacter(Character character) {
		allCharacters.Remove(character);
		// The entry under this id is removed whichever character it currently maps to.
		if (CharacterDictionary.ContainsKey(character.CharacterId)) {
			CharacterDictionary.Remove(character.CharacterId);
		}
	}
	
	public static List<Player> GetTeam(bool isHomeTeam) {
		
		// Returns the live list, so callers that change it change the registry.
		if (isHomeTeam) { return homeTeam; }
		return awayTeam;
		
	}

	public static List<Player> GetAllPlayers() {
		
		// A new list, so callers can add or remove without touching the registry; the Player
		// objects themselves are shared.
		return new List<Player>(allPlayers.ToArray());
		
	}

	public static Player GetPlayer(int playerId) {
		
		foreach (Player p in allPlayers) {	
			
			// Matches Player.Id, which is separate from the CharacterId used by the dictionary.
			if (p.Id == playerId) { return p; }
	
		}
		
		return null;
		
	}

	public static Player GetPlayer(GameObject gameObject) {

		foreach (Player p in allPlayers) {	
			
			if (p.gameObject.name == gameObject.name || (gameObject.transform.parent != null && p.gameObject.name == gameObject.transform.parent.gameObject.name)) { return p; }
			
		}
		
		return null;
		
	}

    

    
    //Methods
    public static int NpcCounter { get {return npcCounter;} }
    
    public static Vector2 GetAveragePositionForAllPlayers() {
        
        // Returning early avoids dividing by zero below.
        if (AllPlayersCount == 0) { Debug.LogError("NO PLAYERS!?!? WAT"); return Vector2.zero;}
        
        float posX = 0;
        float posZ = 0;
        
        // World x and z go into the Vector2's x and y; players at x 2 and 6 average to 4.
        foreach (Player player in AllPlayers) {
            posX += player.Position.x;
            posZ += player.Position.z;
        }
        
        posX /= AllPlayersCount;
        posZ /= AllPlayersCount;
        
        return new Vector2(posX, posZ);
    }
    
    public static Vector2 GetPositionAwayFromAllPlayers(GameObject gameObject) {
        
        Vector2 averagePlayerPos = GetAveragePositionForAllPlayers();
        // The direction is zero; only the origin is used, for the debug line.
        Ray ray = new Ray(gameObject.transform.position, Vector3.zero);
        RaycastHit hit;
        List<float> sixteenWayAngles = new List<float>();
        for (int i = 0; i < 16; i++) {
            // Each angle is the midpoint of one of sixteen equal sectors: 11.25 degrees, 33.75
            // degrees, and so on up to 348.75 degrees.
            sixteenWayAngles.Add(Mathf.PI / 16 + (i * (Mathf.PI / 8)));
        }
        
        Vector3 checkDirection = Vector3.zero;
        Vector3 bestPoint = Vector3.zero;
        float dist = 0;
        float distTmp = 0;
        Vector3 unitVector = new Vector3(1, 0, 1);
        // Eight draws with replacement, so directions can repeat and results differ between calls.
        for (int i = 0; i < 8; i++) {
            checkDirection = VectorUtility.RotateY(unitVector, sixteenWayAngles[Random.Range(0, sixteenWayAngles.Count)]);
            // Casts up to 100 units; among hits on objects not tagged as players, the farthest one
            // is kept.
            if(Physics.Raycast(gameObject.transform.position, checkDirection, out hit, 100)) {  
                Debug.DrawLine(ray.origin, hit.point);  
                GameObject hitObject = hit.transform.gameObject;
                if (hitObject.tag != "PlayerHome" && hitObject.tag != "PlayerAway") {
                    distTmp = Vector3.Distance(gameObject.transform.position, hit.point);
                    if (distTmp > dist) {
                        dist = distTmp;
                        bestPoint = hit.point;
                    }
                }
            }
        }

        // If no ray hits a non-player object, bestPoint stays zero and the world origin is
        // returned.
        return new Vector2(bestPoint.x, bestPoint.z);
    }
    
    public static Vector2 GetPositionAwayFromAllPlayersOnSide(GameObject gameObject, bool onHomeTeamSide) {
        Vector2 averagePlayerPos = GetAveragePositionForAllPlayers();
        Ray ray = new Ray(gameObject.transform.position, Vector3.zero);
        RaycastHit hit;
        List<float> sixteenWayAngles = new List<float>();
        for (int i = 0; i < 16; i++) {
            sixteenWayAngles.Add(Mathf.PI / 16 + (i * (Mathf.PI / 8)));
        }
        
        Vector3 checkDirection = Vector3.zero;
        Vector3 bestPoint = Vector3.zero;
        float dist = 0;
        float distTmp = 0;
        Vector3 unitVector = new Vector3(1, 0, 1);
        foreach (float angleRad in sixteenWayAngles) {
	        checkDirection = VectorUtility.RotateY(unitVector, angleRad);
	        // Home side keeps directions with negative x and away side positive x; all sixteen are
	        // checked in order, so the result does not vary between calls for the same scene.
	        if ((onHomeTeamSide && checkDirection.x < 0) || (!onHomeTeamSide && checkDirection.x > 0)) {
	            if(Physics.Raycast(gameObject.transform.position, checkDirection, out hit, 100)) {  
	                Debug.DrawLine(ray.origin, hit.point);  
	                GameObject hitObject = hit.transform.gameObject;
	                if (hitObject.tag != "PlayerHome" && hitObject.tag != "PlayerAway") {
	                    distTmp = Vector3.Distance(gameObject.transform.position, hit.point);
	                    if (distTmp > dist) {
	                        dist = distTmp;
	                        bestPoint = hit.point;
	                    }
	                }
	            }
	        }
	    }
	
	    // Falls back to the origin in the same way when no ray qualifies.
	    return new Vector2(bestPoint.x, bestPoint.z);
    }
}
