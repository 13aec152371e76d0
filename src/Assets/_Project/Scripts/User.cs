using UnityEngine;

// a seat in the match: a human (ControllerConfigurationId = the controller configuration) or the CPU (-1).
// The seat moves between players when they swap, and its head icon goes with it.
public class User
{
    private const float ICON_EDGE_MARGIN = 0.3f;

    private int id;
    private bool isHomeTeam;
    private int controllerConfigurationId = -1;
    private int lastControllerConfigurationId = -1;
    private bool iconActive = true;
    private PlayerIconScript icon;

    public User(int id, bool isHomeTeam)
    {
        this.id = id;
        this.isHomeTeam = isHomeTeam;
    }

    public int Id { get { return id; } }

    public int PlayerNumber { get; set; }

    public int ControllerConfigurationId
    {
        get { return controllerConfigurationId; }
        set
        {
            // remember the controller a human had, so it can take this seat back when it returns
            if (controllerConfigurationId >= 0)
            {
                lastControllerConfigurationId = controllerConfigurationId;
            }
            controllerConfigurationId = value;
        }
    }

    public int LastControllerConfigurationId { get { return lastControllerConfigurationId; } }

    public bool IsAi { get { return controllerConfigurationId < 0; } }

    private PlayerIconScript Icon
    {
        get
        {
            if (icon == null)
            {
                GameObject iconObject = Object.Instantiate(GameResources.GetMiscPrefab("PlayerIcon"));
                iconObject.name = "Player Icon " + id;
                iconObject.transform.eulerAngles = new Vector3(90f, 0f, 0f);
                iconObject.transform.localScale = Vector3.one * GameGlobal.SceneScript.Scale;
                icon = iconObject.GetComponent<PlayerIconScript>();
                icon.Init(false);
                icon.SetColors(GameGlobal.ActiveGame.GetColorFlippedForAway(true, isHomeTeam), GameGlobal.ActiveGame.GetColorFlippedForAway(false, isHomeTeam));
                icon.SetShape(isHomeTeam ? PlayerIconScript.Shapes.HomePointUp : PlayerIconScript.Shapes.AwayPointUp);
            }
            return icon;
        }
    }

    // CPU seats show no icon, except in the modes that label every player
    private void showIcon()
    {
        Icon.SetActive(iconActive && (!IsAi || SceneSelectorScript.CpuIconsOn()));
    }

    public void SetIconActive(bool active)
    {
        iconActive = active;
        showIcon();
    }

    public void SetIconColors(Color primary, Color secondary)
    {
        Icon.SetColors(primary, secondary);
    }

    public void SetIconShape(string shape)
    {
        Icon.SetShape(shape);
    }

    public void SwapIconColors()
    {
        Icon.SwapIconColors();
    }

    // position: the icon's place under the player; z1 / z2: its height on the screen's left / right edge
    // when the player is off camera
    public void UpdateIcon(Player player, Vector3 position, float z1, float z2)
    {
        SceneScript scene = GameGlobal.SceneScript;
        Vector3 iconPosition = position;
        PlayerIconScript.Shapes shape = isHomeTeam ? PlayerIconScript.Shapes.HomePointUp : PlayerIconScript.Shapes.AwayPointUp;

        if (scene.DrawPlayerOffscreenBubbles && player.IsOnCamera != Character.CameraVisibilities.On)
        {
            float edge = scene.OrthographicScreenSize.x - ICON_EDGE_MARGIN;
            if (player.IsOnCamera == Character.CameraVisibilities.OffLeft)
            {
                iconPosition = new Vector3(scene.CameraPosition.x - edge, position.y, z1);
                shape = isHomeTeam ? PlayerIconScript.Shapes.HomePointLeft : PlayerIconScript.Shapes.AwayPointLeft;
            }
            else
            {
                iconPosition = new Vector3(scene.CameraPosition.x + edge, position.y, z2);
                shape = isHomeTeam ? PlayerIconScript.Shapes.HomePointRight : PlayerIconScript.Shapes.AwayPointRight;
            }
        }

        Icon.transform.position = iconPosition;
        if (!SceneSelectorScript.LockIconShapes())
        {
            Icon.SetShape(shape);
        }
        Icon.SetNumber(PlayerNumber);
        showIcon();
    }
}
