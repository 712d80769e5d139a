/*
 * Keeps an ordered list of categories, each holding its pages, and builds them through overloads
 * that each end in one category adder or one page adder. Category names must be unique under
 * case-sensitive string equality, and a page can only go into a category that was added before it;
 * breaking either rule throws one of the nested exception types. Random picks choose a category
 * first, then a page within it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class ColoringPageLibrary {
    public class ColoringCategoryException : Exception {
        private string categoryName;

        public ColoringCategoryException() {
            categoryName = "undefined?"; 
        }
        
        public ColoringCategoryException(string _name) {
            categoryName = _name;
        }
    }

    public class DuplicatedColoringCategoryException : ColoringCategoryException {
        public DuplicatedColoringCategoryException(string _name):base(_name) {}
    }

    public class ColoringCategoryNotFoundException : ColoringCategoryException {
        public ColoringCategoryNotFoundException(string _name):base(_name) {}
    }
    
    public List<ColoringPageCategory> Categories = new List<ColoringPageCategory>();

    public ColoringPageLibrary() {  }

    /// <summary>
    /// Picks a category uniformly, then a page in it, so pages in small categories come up more
    /// often than pages in large ones. With no categories, or an empty chosen category, Range(0, 0)
    /// gives 0 and the index throws.
    /// </summary>
    public ColoringPage RandomPage() {
        var category = Categories[UnityEngine.Random.Range(0, Categories.Count)];
        Debug.Log("Random Category: " + category.Name);
        return category.Pages[UnityEngine.Random.Range(0, category.Pages.Count)];
    }
    
    public ColoringPage RandomPage(ColoringPageCategory.DifficultyLevel level) {
        var list = GetCategoriesForDiffLevel(level);
        var category = list[UnityEngine.Random.Range(0, list.Count)];
        return category.Pages[UnityEngine.Random.Range(0, category.Pages.Count)];
    }

    public List<ColoringPageCategory> GetCategoriesForDiffLevel(ColoringPageCategory.DifficultyLevel level) {
        var list = new List<ColoringPageCategory>();
        foreach (var category in Categories) {
            if (category.DiffLevel == level) {
                list.Add(category);
            }
        }
        return list;
    }
    
    /// <summary>
    /// The duplicate check runs before the add, so a rejected category leaves the list unchanged.
    /// </summary>
    public void AddCategory(ColoringPageCategory category) {
        foreach (var existing in Categories) {
            if (existing.Name.Equals(category.Name)) {
                throw new DuplicatedColoringCategoryException(category.Name);
            }
        }
        Categories.Add(category);
    }
    
    public void AddCategory(ColoringPageCategory.DifficultyLevel _level, string _name, string _resourceName) {
        var category = new ColoringPageCategory(_level, _name, _resourceName);
        AddCategory(category);
    }
    
    /// <summary>
    /// Derives the header resource name from the category name, e.g. "animals" becomes
    /// "header_animals", which the picker then looks up among its header sprites.
    /// </summary>
    public void AddCategory(ColoringPageCategory.DifficultyLevel _level, string _name) {
        var category = new ColoringPageCategory(_level, _name, "header_" + _name);
        AddCategory(category);
    }

    /// <summary>
    /// Adds to the first category whose name matches exactly; if none does, it logs the name and
    /// throws.
    /// </summary>
    public void AddColoringPage(string _categoryName, ColoringPage _page) {
        foreach (var category in Categories) {
            if (category.Name.Equals(_categoryName)) {
                category.Pages.Add(_page);
                return;
            }
        }
        Debug.Log("Not found: " + _categoryName);
        throw new ColoringCategoryNotFoundException(_categoryName);
    }

    public void AddColoringPage(string _categoryName, string _resourceName, string _coloredResourceName) {
        var p = new ColoringPage(_resourceName, _coloredResourceName);
        AddColoringPage(_categoryName, p);
    }
    
    public void AddColoringPage(string _categoryName, string _resourceName) {
        var p = new ColoringPage(_resourceName);
        AddColoringPage(_categoryName, p);
    }

    
   
}
