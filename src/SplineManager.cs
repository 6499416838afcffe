/*
 * Builds once, then serves, two static lists of five SheepFlySpline trajectories. The right list
 * holds TRAJECTORY_5 down to TRAJECTORY_1, and the left list holds their inverse trajectories in
 * the same order. Build must run before either getter, because the lists start empty.
 */
using System.Collections.Generic;

/// <summary>
/// Хранитель траекторий и дел с ними связанных
/// </summary>
public static class SplineManager
{
    /// <summary>
    /// Количество траекторий.
    /// </summary>
    private const int splinesCount = 5;

    /// <summary>
    /// Индекс последней траетории
    /// </summary>
    private const int splineLast = splinesCount - 1;

    /// <summary>
    /// Необходимость сборки
    /// </summary>
    static bool needBuild = true;

    /// <summary>
    /// Левые точки
    /// </summary>
    static List<SheepFlySpline> leftSplines = new List<SheepFlySpline>(splinesCount);

    /// <summary>
    /// Правые точки
    /// </summary>
    static List<SheepFlySpline> rightSplines = new List<SheepFlySpline>(splinesCount);

    static public void Build()
    {
        if (!needBuild)
        {
            return;
        }

        // The flag is cleared before filling, so any later call returns at once instead of adding
        // five more entries.
        needBuild = false;

        rightSplines.Add(new SheepFlySpline(Cmp_SheepFlySplineGuid.TRAJECTORY_5));
        rightSplines.Add(new SheepFlySpline(Cmp_SheepFlySplineGuid.TRAJECTORY_4));
        rightSplines.Add(new SheepFlySpline(Cmp_SheepFlySplineGuid.TRAJECTORY_3));
        rightSplines.Add(new SheepFlySpline(Cmp_SheepFlySplineGuid.TRAJECTORY_2));
        rightSplines.Add(new SheepFlySpline(Cmp_SheepFlySplineGuid.TRAJECTORY_1));

        // Left index i holds the inverse of the trajectory at right index i, so both getters with
        // one index give a matching pair.
        leftSplines.Add(new SheepFlySpline(Cmp_SheepFlySplineGuid.GetInverseTrajectory(Cmp_SheepFlySplineGuid.TRAJECTORY_5)));
        leftSplines.Add(new SheepFlySpline(Cmp_SheepFlySplineGuid.GetInverseTrajectory(Cmp_SheepFlySplineGuid.TRAJECTORY_4)));
        leftSplines.Add(new SheepFlySpline(Cmp_SheepFlySplineGuid.GetInverseTrajectory(Cmp_SheepFlySplineGuid.TRAJECTORY_3)));
        leftSplines.Add(new SheepFlySpline(Cmp_SheepFlySplineGuid.GetInverseTrajectory(Cmp_SheepFlySplineGuid.TRAJECTORY_2)));
        leftSplines.Add(new SheepFlySpline(Cmp_SheepFlySplineGuid.GetInverseTrajectory(Cmp_SheepFlySplineGuid.TRAJECTORY_1)));
    }

    static public SheepFlySpline GetLeftSpline(int index)
    {
        // Clamps the index into 0..splineLast, so -3 gives 0 and 7 gives 4; before Build the empty
        // list throws ArgumentOutOfRangeException.
        return leftSplines[index < 0 ? 0 : index > splineLast ? splineLast : index];
    }

    static public SheepFlySpline GetRightSpline(int index)
    {
        return rightSplines[index < 0 ? 0 : index > splineLast ? splineLast : index];
    }
}
