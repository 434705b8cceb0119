/*
 * Computes the distance between every ordered pair of eleven fixed city names with
 * MenuController.CalculateMissionDistance and stores the results for viewing in the inspector.
 * Update polls the Execute toggle, clears it and starts the CalcLowestDistance coroutine. The
 * coroutine yields one frame after each query and after each city, so the work is spread over many
 * frames. Each city's targets are sorted by distance, the city list is sorted by name, and the
 * closest pair found is written to the smallestDistance field.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class CityDistanceCalculator : MonoBehaviour
{
    [Serializable]
    public struct CityDistance : IComparable
    {
        public string city;
        public TargetDistance[] distance;
        /// <summary>
        /// Orders cities by name with string.Compare, so dists.Sort() puts cityDistances in
        /// alphabetical order. Passing anything other than a CityDistance makes the cast throw.
        /// </summary>
        public int CompareTo(object obj)
        {
            CityDistance city = (CityDistance)obj;
            return string.Compare(this.city, city.city);
        }
    }
    [Serializable]
    public struct TargetDistance : IComparable
    {
        public string target;
        public float distance;

        /// <summary>
        /// Orders targets by ascending distance, so distances.Sort() lists each city's nearest
        /// target first.
        /// </summary>
        public int CompareTo(object obj)
        {
            TargetDistance targetDistance = (TargetDistance)obj;
            if (distance < targetDistance.distance)
            {
                return -1;
            }
            else if (distance == targetDistance.distance)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }

    }

    public CityDistance[] cityDistances;
    public CityDistance smallestDistance;


    [Space(10)]
    public bool Execute;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Execute is the inspector's button for the calculation.
    void Update()
    {
        // Execute works as a one-shot button. Clearing it before starting the coroutine keeps the
        // next frame from starting a second run.
        if (Execute)
        {
            Execute = false;
            StartCoroutine(CalcLowestDistance());
        }
    }
    IEnumerator CalcLowestDistance()
    {
        // Every distance query is made with an empty truck name.
        string truckName = string.Empty;

        List<string> listTargetCitys = new List<string>();
        listTargetCitys.Add("BERLIN");
        listTargetCitys.Add("GRAZ");
        listTargetCitys.Add("MILAN");
        listTargetCitys.Add("MUNICH");
        listTargetCitys.Add("NUREMBERG");
        listTargetCitys.Add("PRAGUE");
        listTargetCitys.Add("SALZBURGH");
        listTargetCitys.Add("VENICE");
        listTargetCitys.Add("VIENNA");
        listTargetCitys.Add("ZURICH");
        listTargetCitys.Add("PARIS");

        // Starting at infinity makes the first queried distance the smallest so far. With fewer
        // than two cities no query runs, and both city names stay empty.
        float smallestDistance = Mathf.Infinity;
        string smallestCityA = string.Empty;
        string smallestCityB = string.Empty;

        List<CityDistance> dists = new List<CityDistance>();

        for(int i = 0; i < listTargetCitys.Count; i++)
        {
            string cityA = listTargetCitys[i];
            CityDistance city = new CityDistance();
            city.city = cityA;

            List<TargetDistance> distances = new List<TargetDistance>();

            for (int j = 0; j < listTargetCitys.Count; j++)
            {
                // Skipping j == i gives each city Count - 1 targets, which is 10 here. Both A to B
                // and B to A are queried, so each pair is computed twice.
                if(j == i)
                {
                    continue;
                }
                string cityB = listTargetCitys[j];

                float distance = MenuController.CalculateMissionDistance(cityA, cityB, truckName);

                TargetDistance target = new TargetDistance();
                target.target = cityB;
                target.distance = distance;
                distances.Add(target);

                // Strict less-than keeps the first pair found when two distances tie.
                if(distance < smallestDistance)
                {
                    smallestDistance = distance;
                    smallestCityA = cityA;
                    smallestCityB = cityB;
                }
                // Yielding after each query means the 110 queries take at least 110 frames, plus
                // one more frame per city.
                yield return null;
            }

            distances.Sort();

            city.distance = distances.ToArray();

            dists.Add(city);

            yield return null;
        }

        dists.Sort();

        cityDistances = dists.ToArray();

        // The local float smallestDistance shadows the field, so this. refers to the field and the
        // bare name to the local. The result is a one-entry CityDistance: city A together with its
        // target B and their distance.
        this.smallestDistance = new CityDistance();
        this.smallestDistance.city = smallestCityA;
        this.smallestDistance.distance = new TargetDistance[1];
        this.smallestDistance.distance[0].distance = smallestDistance;
        this.smallestDistance.distance[0].target = smallestCityB;
    }
}
