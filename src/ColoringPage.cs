/*
 * Holds one coloring page's resource names and its kind. The one-name constructor makes a normal
 * page, the two-name constructor makes an easy_coloring page that also carries a colored resource
 * name, and the copy constructor duplicates all three fields. Nothing changes them after
 * construction.
 */
using UnityEngine;


public class ColoringPage {
    public enum ColoringPageType {
        normal, easy_coloring
    }
    
    private string resourceName;
    private string coloredResourceName;
    private ColoringPageType type;

    /// <summary>
    /// A normal page leaves coloredResourceName null.
    /// </summary>
    public ColoringPage(string _resourceName) {
        type = ColoringPageType.normal;
        resourceName = _resourceName;
    }
    
    public ColoringPage(string _resourceName, string _coloredResourceName) {
        type = ColoringPageType.easy_coloring;
        resourceName = _resourceName;
        coloredResourceName = _coloredResourceName;
    }

    public ColoringPage(ColoringPage clone) {
        type = clone.type;
        resourceName = clone.resourceName;
        coloredResourceName = clone.coloredResourceName;
    }

    public string ResourceName {
        get {
            return resourceName;
        }
    }

    public string ColoredResourceName {
        get {
            return coloredResourceName;
        }
    }

    public ColoringPageType Type {
        get { return type; }
    }
    
}
