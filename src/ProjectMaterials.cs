/*
 * Static references to shared rendering and physics materials. The static constructor loads them
 * all from Resources the first time any member is used. The as cast leaves a field null when the
 * asset is missing or has another type.
 */
using UnityEngine;

public static class ProjectMaterials
{
	public static Material red;
    public static Material blue;
    public static Material skids;
    public static Material spriteShine;
    
    public static PhysicMaterial physicFloors;
    public static PhysicMaterial physicWalls;
    public static PhysicMaterial physicCar;
    
    static ProjectMaterials()
    {
        red = Resources.Load("Materials/Red") as Material;
        blue = Resources.Load("Materials/Blue") as Material;
        skids = Resources.Load("Materials/Skids") as Material;
        spriteShine = Resources.Load("Materials/SpriteShine") as Material;
        
        physicFloors = Resources.Load("Floor") as PhysicMaterial;
        physicWalls = Resources.Load("Walls") as PhysicMaterial;
        physicCar = Resources.Load("Car") as PhysicMaterial;
    }
}
