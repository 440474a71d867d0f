/*
 * MenuManager is a SingletonMono of itself and has no members of its own.
 */
using AFramework;
using UnityEngine;

public class MenuManager : SingletonMono<MenuManager>
{
}
