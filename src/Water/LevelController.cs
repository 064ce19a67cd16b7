/*
 * A scene singleton holding the level's water factories and metadata; starting the simulation
 * switches drawing off.
 */
using Five;

namespace Water
{
    public class LevelController : SceneSingleton<LevelController>
    {
        public WaterFactory[] waterFactorys;
        public Metadata metadata;

        public void StartSimulation()
        {
            DrawController.Instance.SetDrawMode(DrawController.DrawMode.Disabled);
        }
    }
}
