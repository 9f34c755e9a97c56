/*
 * Holds one scoreboard row: its date, its score and its bar Image, whose parent becomes the row's
 * transform.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ScoreboardElement
{
	private DateTime dateTime;
	private Image barImage;
	private int scoreValue;
	public Transform ElementTransform;

	#region Getters&Setters

	public DateTime date
	{
		get{ return dateTime; }
	}
	public float fillAmount
	{
		get{ return barImage.fillAmount;}
		// Writes are clamped, so 1.4 becomes 1 and -0.2 becomes 0.
		set{ barImage.fillAmount=Mathf.Clamp01(value);}
	}
	public int score
	{
		get{ return scoreValue;}
	}
	#endregion

	public ScoreboardElement(DateTime date, Image bar, int score)
	{
		dateTime=date;
		barImage=bar;
		scoreValue=score;
		ElementTransform=bar.transform.parent;
	}
}
