/*
 * Runs the main menu: panels cross-fade so only the active one is visible and takes input, and
 * choosing a difficulty stores it in static fields that outlive the scene load for the game scene
 * to read.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuController:MonoBehaviour{
public List<CanvasGroup> canvasGroups;
public CanvasGroup activeModal;

public float animSpeed = 3.0f;

public string gameScene = "GameScene";

public DifficultySetting smallDifficulty;
public DifficultySetting mediumDifficulty;
public DifficultySetting largeDifficulty;

public static DifficultySetting payload;
public static bool hasPayload;

private void Start()
{
activeModal.alpha = 1.0f;
}

private void Update()
{
foreach(var cg in canvasGroups){
    if(cg == activeModal){
       // Unscaled time keeps fades moving even when time scale is zero; at speed 3 a panel goes
       // fully in or out in a third of a second.
       cg.alpha = Mathf.MoveTowards(cg.alpha, 1.0f, Time.unscaledDeltaTime * animSpeed);
       cg.blocksRaycasts = true;
       cg.interactable = true;
    }else{
       cg.alpha = Mathf.MoveTowards(cg.alpha, 0.0f, Time.unscaledDeltaTime * animSpeed);
       cg.blocksRaycasts = false;
       cg.interactable = false;
    }
}
}

public void SetNextLevelDifficulty(int level){
switch (level)
{
    case 1:
    payload = smallDifficulty;
    break;
    
    case 2:
    payload = mediumDifficulty;
    break;

    case 3:
    payload = largeDifficulty;
    break;

    // Any other level leaves the previous payload in place, yet still marks it present and loads
    // the game.
    default:
    break;
}
hasPayload = true;
StartTransitToGameScene();
}

public void StartTransitToGameScene(){ // Wrapper
Debug.Log("Transiting to game scene");
SceneManager.LoadScene(gameScene);
}

public void TransitToModal(CanvasGroup modal){
if(canvasGroups.Contains(modal)){
    this.activeModal = modal;
}
}

public void Quit(){
Application.Quit();
}
}
