using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bridson's Poisson-disc sampling: points in [0, width) x [0, height), no two closer than radius,
/// yielded one by one until no more fit.
/// </summary>
public class PoissonDiscSampler
{
    // Candidates tried around an active point before it is retired.
    private const int k_Attempts = 30;

    private float width;
    private float height;
    private float radius;
    private float cellSize;
    // One point at most per cell, since a cell's diagonal equals the radius.
    private Vector2?[,] grid;

    public PoissonDiscSampler(float width, float height, float radius)
    {
        this.width = width;
        this.height = height;
        this.radius = radius;
        cellSize = radius / Mathf.Sqrt(2);
        grid = new Vector2?[(int)(width / cellSize) + 1, (int)(height / cellSize) + 1];
    }

    public IEnumerable<Vector2> Samples()
    {
        List<Vector2> active = new List<Vector2>();
        yield return Add(new Vector2(Random.Range(0, width), Random.Range(0, height)), active);

        while (active.Count > 0)
        {
            int index = Random.Range(0, active.Count);
            Vector2 point = active[index];
            bool found = false;
            for (int i = 0; i < k_Attempts && !found; i++)
            {
                float angle = Random.Range(0, 2 * Mathf.PI);
                float distance = Random.Range(radius, 2 * radius);
                Vector2 candidate = point + new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * distance;
                if (candidate.x >= 0 && candidate.x < width && candidate.y >= 0 && candidate.y < height && IsFarEnough(candidate))
                {
                    found = true;
                    yield return Add(candidate, active);
                }
            }
            if (!found)
            {
                active.RemoveAt(index);
            }
        }
    }

    private Vector2 Add(Vector2 point, List<Vector2> active)
    {
        active.Add(point);
        grid[(int)(point.x / cellSize), (int)(point.y / cellSize)] = point;
        return point;
    }

    private bool IsFarEnough(Vector2 candidate)
    {
        int cx = (int)(candidate.x / cellSize);
        int cy = (int)(candidate.y / cellSize);
        for (int x = Mathf.Max(0, cx - 2); x <= Mathf.Min(cx + 2, grid.GetLength(0) - 1); x++)
        {
            for (int y = Mathf.Max(0, cy - 2); y <= Mathf.Min(cy + 2, grid.GetLength(1) - 1); y++)
            {
                if (grid[x, y] is Vector2 other && (other - candidate).sqrMagnitude < radius * radius)
                    return false;
            }
        }
        return true;
    }
}
