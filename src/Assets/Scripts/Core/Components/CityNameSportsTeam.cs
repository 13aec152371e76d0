/*
 * Builds random team names in the form "The {city} {team}" from two fixed lists. For example, city
 * index 6 and team index 21 give "The Bronklyn Goats". The taken-index sets are static and shared
 * by every instance, so no two names drawn since the last ResetTeams use the same city or the same
 * team. The constructor draws both parts, and the properties look up the stored indices on demand.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CityNameSportsTeam
{
	private int cityIndex;
	private int teamIndex;

	/// <summary>
	/// These dictionaries work as sets: only the keys are checked, and the stored true value is
	/// never read.
	/// </summary>
	private static Dictionary<int,bool> takenCities = new Dictionary<int, bool>();
	private static Dictionary<int,bool> takenTeams = new Dictionary<int, bool>();

	private static List<string> cityNames = new List<string>()
	{
		"America City",
		"Ballsbluff", 
		"Bay Valley", 
		"Bergburg", 
		"Big B", 
		"Boulder Plains", 
		"Bronklyn",
		"Buckingburg",
		"Charolotta",
		"Cityburg",
		"Downtown",
		"Dunk Spring",
		"Eastland", 
		"El Gato",
		"Francylvania",
		"Fort Power",
		"Gamer Swamp",
		"Gear City", 
		"Ghost Town",
		"Greenburgh",
		"Golden Gate",
		"Goodsport",
		"Hairyland",
		"Hometown", 
		"Ice Island",
		"Jocktown",
		"Klampendam",
		"Larchland",
		"Local City",
		"Londerpool",
		"Mallahassee", 
		"Merchester", 
		"Minneattle", 
		"Nashingham",
		"New Camelot",
		"Northspoon",
		"Orlami",
		"Pepper Lake",
		"Philiapolis",
		"Placeland",
		"Podunk", 
		"Port Worth", 
		"Punchtown",
		"Queensarea", 
		"Roster County",		
		"Slamside",
		"Sneakerfield",
		"Sports Hill",
		"St. Diego",
		"Torquasville",
		"Treeland",
		"Tulsarkoma",
		"Uptown",
		"Valhalla",
		"Washingmore", 
		"Yonkeltown",
	};

	private static List<string> teamNames = new List<string>()
	{
		"Alpacas",
		"Animals",
		"Armadillos",
		"Balls",
		"Beardogs",
		"Benches",
		"Blues",
		"Busters",
		"Cheaters",
		"Coaches",
		"Cuddlers",
		"Crushers",
		"Darings",
		"Draculas",
		"Duckies",
		"Dribblers",
		"Dunkards",
		"Elephinos",
		"Foulers",
		"Frankensteins",
		"Gargantuans",
		"Goats",
		"Goblins",
		"Governers",
		"H4x0rz",
		"Hairdressers",
		"Hams",
		"Helmets",
		"Humans",		
		"Huts",
		"Idiots",
		"Interference",
		"Jerseys",
		"Jockeys",
		"Kickers",
		"Kneepads",
		"Koalas",
		"Llamas",
		"Lone Rangers",
		"Magpies",
		"Managers",
		"Marmots",
		"Milkweeds",
		"Minipigs",
		"Mole Rats",
		"Moneydollars",
		"Narwhals",
		"Nutria",
		"Ocelots",
		"Oligarchs",
		"Olinguitos",
		"Ostriches",
		"Pandas",
		"Papayas",
		"Pedestrians",
		"Penalties",
		"Pinks",
		"Presidents",
		"Punters",
		"Quackers",
		"Rectors", 
		"Rubynecks",
		"Russians",
		"Santas",
		"Slammers",
		"Sliders",
		"Streakers",
		"Tabbies",
		"Tacklers",
		"Tarantulas",
		"Teacups",
		"Team",
		"Tenders",
		"Things",
		"Thunders",
		"Timeouts",
		"Trucks",
		"Tugboats",
		"Unguents",
		"Varmints",
		"Warfolk",
		"Wasps",
		"Weasels",
		"Witches",
		"Whistles",
		"Winners",
		"Xylitols",
		"Yolks",
		"Zombies",
	};

	/// <summary>
	/// This frees every city and team for new draws. Names already given keep their indices, so
	/// they may now repeat in later draws.
	/// </summary>
	public static void ResetTeams()
	{
		takenCities.Clear();
		takenTeams.Clear();
	}

	public string FullName{ get { return string.Format("The {0} {1}", CityName, TeamName); } }
	public string CityName{ get { return cityNames[cityIndex]; } }
	public string TeamName{ get { return teamNames[teamIndex]; } }

	public CityNameSportsTeam ()
	{
		RandomizeName();
	}

	public void RandomizeName()
	{
		RandomizeCity();
		RandomizeTeam();
	}

	/// <summary>
	/// Draws indices until it finds a free one; the -1 sentinel makes sure at least one draw
	/// happens. Random.Range with int arguments leaves out the upper bound, so the result is in
	/// 0..55. Callers must keep the number of draws since the last reset below the 56 cities,
	/// because the loop only exits when it finds a free index. The index this instance held before
	/// stays marked as taken.
	/// </summary>
	public void RandomizeCity()
	{
		cityIndex = -1;
		while(cityIndex == -1 || takenCities.ContainsKey(cityIndex))
		{
			cityIndex = UnityEngine.Random.Range (0, cityNames.Count);
		}
		takenCities.Add(cityIndex, true);
	}

	/// <summary>
	/// This uses the same draw-until-free rule as RandomizeCity, applied to the team list, and has
	/// the same need for a free index.
	/// </summary>
	public void RandomizeTeam()
	{
		teamIndex = -1;

		while(teamIndex == -1 || takenTeams.ContainsKey(teamIndex))
		{
			teamIndex = UnityEngine.Random.Range (0, teamNames.Count);
		}
		takenTeams.Add(teamIndex, true);
	}
}
