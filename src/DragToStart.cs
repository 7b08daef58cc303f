/*
 * Starts the game on a pointer press while the game is ready to shoot and the ball-skin unlocked
 * panel is hidden.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragToStart : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        if (GameManager.instance.gameState == GameState.READY_FOR_SHOOT && !PaintBallMarketManager.instance.ballSkinUnlockedPanel.activeInHierarchy)
            GameManager.instance.startGame();
    }
}
