/*
 * Tests screen-space UI: a knight's power label pinned to the screen edge, the camera's follow and
 * shake, and the off-camera marker. World positions go through Camera.main.WorldToScreenPoint and
 * are compared against Screen.width and Screen.height.
 */
using UnityEngine;
using Xunit;

public class ScreenTests
{
    /// <summary>
    /// Only x and y are used; z holds the depth from the camera.
    /// </summary>
    private static Vector3 OnScreen(Transform t) => Camera.main.WorldToScreenPoint(t.position);

    [Fact]
    public void OffScreenKnightsLabelIsPinnedToTheEdgeUntilItComesBack()
    {
        BaseGameCtrl game = Play.QuietMatch();
        AIRoleCtrl ai = game.aiCtrlList[0];
        PowerTextCtrl label = ai.powerTextCtrl;
        // A knight that spawned off camera is pinned once it has been seen.
        ai.transform.position = Vector3.zero;
        Play.Frames(1);
        ai.transform.position = new Vector3(7, 0, 0);
        // At x = 7 the knight is off camera. Its label must be pinned to a point that stays on
        // screen, with the nick hidden.
        Play.Frames(2);

        Assert.True(label.isOutOfCam);
        Assert.True(Engine.IsOnScreen(label.powerGO.transform.position));
        Assert.False(label.nickTxt.gameObject.activeSelf);

        ai.transform.position = new Vector3(1, 0, 0);
        Play.Frames(2);
        Assert.False(label.isOutOfCam);
        Assert.True(label.nickTxt.gameObject.activeSelf);
        // Back in view, the label sits on the knight's own screen point.
        Assert.Equal((Vector2)OnScreen(ai.transform), (Vector2)label.powerGO.transform.position);

        // Past the top edge to the right, then past the bottom edge to the left.
        ai.transform.position = new Vector3(2, 0, 15);
        Play.Frames(2);
        // At z = 15 the knight is beyond the top, so y is clamped to Screen.height; positive x
        // keeps the label on the right half.
        Assert.Equal(Screen.height, label.powerGO.transform.position.y, 2);
        Assert.True(label.powerGO.transform.position.x > Screen.width / 2);
        ai.transform.position = new Vector3(-2, 0, -15);
        Play.Frames(2);
        Assert.Equal(0, label.powerGO.transform.position.y, 2);
        Assert.True(label.powerGO.transform.position.x < Screen.width / 2);
    }

    [Fact]
    public void CameraFollowsThePlayerAndShakesBackToItsAngles()
    {
        BaseGameCtrl game = Play.QuietMatch();
        Transform cam = Camera.main.transform;
        CameraFollow follow = cam.GetComponent<CameraFollow>();
        Program.Do("move 0 1 1");
        // After the move, the camera sits at the player offset by distanceY and distanceZ.
        Assert.Equal(game.playerCtrl.transform.position + new Vector3(0, follow.distanceY, follow.distanceZ), cam.position);
        Vector3 angles = cam.localEulerAngles;

        follow.Shake();
        Play.Frames(1);
        Assert.NotEqual(angles, cam.localEulerAngles);
        follow.Shake();
        Play.Wait(0.5f);
        // Half a second after two shakes, the angles are back exactly where they were.
        Assert.Equal(angles, cam.localEulerAngles);

        game.aiCtrlList[0].transform.position = cam.position + new Vector3(4, 0, 0);
        game.aiCtrlList[1].transform.position = cam.position - new Vector3(4, 0, 0);
        // IsOutOfScreen returns 1 past the right edge, -1 past the left edge and 0 on screen.
        Assert.Equal(1, follow.IsOutOfScreen(game.aiCtrlList[0].transform));
        Assert.Equal(-1, follow.IsOutOfScreen(game.aiCtrlList[1].transform));
        Assert.Equal(0, follow.IsOutOfScreen(game.playerCtrl.transform));
    }

    [Fact]
    public void CameraOutTipsShowsAMarkerAtTheEdgeWhileItsObjectIsOffCamera()
    {
        Play.QuietMatch();
        CameraOutTips tips = new GameObject("Flag").AddComponent<CameraOutTips>();
        tips.Init(GameObject.Find("GameCanvas/GamePanel").transform);
        Play.Frames(1);
        // At the origin, near the player, the object is in view, so no marker is shown.
        Assert.False(tips.iconTips.activeSelf);

        tips.transform.position = new Vector3(-8, 0, 0);
        Play.Frames(1);
        // At x = -8 the object is off camera to the left, and its marker appears on the left half
        // of the screen.
        Assert.True(tips.iconTips.activeSelf);
        Assert.True(Engine.IsOnScreen(tips.iconTips.transform.position));
        Assert.True(tips.iconTips.transform.position.x < Screen.width / 2);

        tips.transform.position = Vector3.zero;
        Play.Frames(1);
        Assert.False(tips.iconTips.activeSelf);

        // Past the top edge, to the right.
        tips.transform.position = new Vector3(2, 0, 15);
        Play.Frames(1);
        Assert.Equal(Screen.height, tips.iconTips.transform.position.y, 2);
        Assert.True(tips.iconTips.transform.position.x > Screen.width / 2);
    }
}
