/*
 * Counts the player's score and shows it as text; totalScore starts as the sum of scoreValue over
 * Enemy-tagged objects and can be raised later.
 */
using UnityEngine;

[System.Serializable]
public class Score : MonoBehaviour {// heads display 
private int score;
private int totalScore;

public void Start(){
GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
foreach (GameObject enemy in enemies) totalScore +=(enemy.GetComponent(typeof(Health)) as Health).scoreValue;
}
public void Update () {  // visual display of score
// Pads to at least five digits, e.g. 42 becomes 00042.
guiText.text=new string('0', Mathf.Max(0, 5-score.ToString().Length))+score.ToString();}
public void ScoreIncrease (int newScore) {//score数值改变
        score+=newScore;

    }
    public int GetScore(){
        return score;
    }
public int GetTotalScore(){ return totalScore; }
public int IncreaseTotalScore(int increaseValue){
totalScore +=increaseValue;
return totalScore;
}
}
