using System.Collections.Generic;
using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// The loaded map's track: the track pieces (objects named RacetrackN on the wall layer) under a
    /// point, the points to flee towards, and the pixels a broken obstacle leaves.
    /// </summary>
    public class MapMgr : Singleton<MapMgr>
    {
        public const int WallLayerIndex = 8;
        public const string PixelPath = "Prefabs/Effect/Pixel";

        /// <summary>
        /// Layer mask of the track pieces.
        /// </summary>
        public int wallLayer = 1 << WallLayerIndex;

        /// <summary>
        /// Every track piece below the point, found by a ray cast down onto the wall layer.
        /// </summary>
        public RaycastHit[] GetPointMapInfo(Vector3 point)
        {
            return Physics.RaycastAll(point + Vector3.up * 50f, Vector3.down, 100f, wallLayer);
        }

        /// <summary>
        /// The centres of the track pieces Racetrack0, Racetrack1, … of the loaded map.
        /// </summary>
        public List<Vector3> FleePoints
        {
            get
            {
                List<Vector3> points = new List<Vector3>();
                for (GameObject piece = GameObject.Find("Racetrack0"); piece != null; piece = GameObject.Find("Racetrack" + points.Count))
                {
                    points.Add(piece.transform.position);
                }

                return points;
            }
        }

        /// <summary>
        /// Scatters the obstacle's pixels around pos, as mass pickups: Table_obstacle's obstacle_number
        /// for the ID that ends the obstacle's name (name_ID), else one.
        /// </summary>
        public void CreatPixel(Vector3 pos, GameObject obstacle)
        {
            int number = 1;
            if (int.TryParse(obstacle.name.Substring(obstacle.name.LastIndexOf('_') + 1), out int id) && Table_obstacle.data.TryGetValue(id, out Table_obstacle.Data row))
            {
                number = row.obstacle_number;
            }

            GameObject prefab = Resources.Load<GameObject>(PixelPath);
            for (int i = 0; i < number; i++)
            {
                Vector3 offset = Random.insideUnitSphere * 2f;
                offset.y = 0;
                MonoSingleton<PoolMgr>.Instance.GetGameObject(prefab, pos + offset);
            }
        }
    }
}
