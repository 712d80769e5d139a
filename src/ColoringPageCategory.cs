/*
 * Groups coloring pages under a display name, a header resource name and a difficulty level. The
 * name and level are fixed at construction, while the public Pages list is filled afterwards
 * through the library.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColoringPageCategory {

    public enum DifficultyLevel {
        easy, medium, hard, easy_coloring, my_works, import_own, NONE
    }
    
    private string resourceName;
    private string name;
    private DifficultyLevel diffLevel;
    public List<ColoringPage> Pages = new List<ColoringPage>();

    public ColoringPageCategory(DifficultyLevel _level, string _name, string _resourceName) {
        diffLevel = _level;
        name = _name;
        resourceName = _resourceName;
    }

    public DifficultyLevel DiffLevel {
        get { return diffLevel; }
    }
    
    public string ResourceName {
        get { return resourceName; }
    }

    public string Name {
        get { return name; }
    }
}
