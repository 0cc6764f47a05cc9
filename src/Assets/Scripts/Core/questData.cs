/*
 * Holds a quest's id, game, goal and reward integers (id starts at -1) and formats them as one
 * text line.
 */
using UnityEngine;

public class questData
{
	public int id = -1;
	public int game;
	public int goal;
	public int reward;

	public questData()
	{
	}

	public string getInfoText()
	{
		string infoText = "questData id=" + id + " game=" + game + " goal=" + goal + " reward=" + reward;
		return infoText;
	}
}
