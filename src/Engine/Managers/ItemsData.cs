/*
 * Loads item display data from the XML text asset at Resources path Data/ItemsData into a fixed
 * array of 52 entries indexed by item id. The getters look up a name id or an icon by casting a
 * CItemManager.ITEM_TYPE to that index. LoadShopData must run first: while IsLoaded is false,
 * getItemNameID returns null and SetItemUISprite does nothing. Parsing is one forward scan in
 * which each Item element sets the current id and the NameID, IconSprite and AspectRatio elements
 * after it write into that entry.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using System;
using Object = UnityEngine.Object;

/*
 * Representa la información de los items que tiene el jugador al
 * comprarlos con dinero, comprarlos con crystales o seleccionar si los usa o no.
 */
public static class ItemsData
{
    public static ItemData[] Items { get; private set; }
    public static bool IsLoaded { get; private set; }

    /*
     * Lee la información de cada item a través del xml y las agrega en el
     * correspondiente diccionario.
     */
    public static void LoadShopData()
    {
        if (IsLoaded)
        {
            Debug.Log("ItemsData.xml is already loaded.");
        }
        else
        {
            // Valid ids are 0–51; an XML id or a cast item type outside that range throws
            // IndexOutOfRangeException.
            Items = new ItemData[52];
            //El archivo tiene que estar en algún directorio Resources
            TextAsset XmlFile = Resources.Load("Data/ItemsData") as TextAsset;
            using (XmlReader reader = XmlReader.Create(new StringReader(XmlFile.text)))
            {
                // -1 means no Item element has been seen yet, so a child element before any Item
                // would index -1 and throw.
                int ItemId = -1;
                while (reader.Read())
                {
                    if (reader.IsStartElement())
                    {
                        switch (reader.Name)
                        {
                            case "Item":
                                // Convert.ToInt32 returns 0 for a missing (null) id attribute, so
                                // such an item writes into entry 0.
                                ItemId = Convert.ToInt32(reader["id"]);
                                break;
                            case "NameID":
                                // Read moves from the start tag to the node inside it, normally
                                // the text node whose Value holds the element's content.
                                if (reader.Read())
                                {
                                    Items[ItemId].NameID = reader.Value;
                                }
                                break;
                            case "IconSprite":
                                if (reader.Read())
                                {
                                    Items[ItemId].Icon = reader.Value;
                                }
                                break;
                            case "AspectRatio":
                                if (reader.Read())
                                {
                                    // InvariantCulture makes a value such as "1.5" parse with a
                                    // dot as the decimal separator whatever the device locale.
                                    Items[ItemId].AspectRatio = Convert.ToSingle(reader.Value, System.Globalization.CultureInfo.InvariantCulture);
                                }
                                break;

                        }
                    }
                }                
                // Set only after the whole document is read, so an exception during parsing leaves
                // it false, and a later call parses again into a fresh array.
                IsLoaded = true;
            }
        }
    }

    /*
     * Devuelve el nombre del ítem a partir del ID del ítem.
     */
    public static string getItemNameID(CItemManager.ITEM_TYPE ItemType)
    {
        string ret = null;
        if (IsLoaded)
        {
            // ItemData is a struct, so an id the XML never defined still has a null NameID; that
            // is what this check detects.
            if (Items[(int)ItemType].NameID != null)
            {
                ret = Items[(int)ItemType].NameID;
            }
            else
            {
                Debug.LogError(
                    "getItemNameID: El item especificado de id " + (
                        int)ItemType + " no existe en ItemsData.xml.");
            }
        }
        return ret;
    }

    public static void SetItemUISprite(CItemManager.ITEM_TYPE ItemType, UISprite Sprite, int SpriteHeight)
    {
        if (IsLoaded)
        {
            if (Items[(int)ItemType].Icon != null)
            {
                Sprite.spriteName = Items[(int)ItemType].Icon;
                // Height drives the size: width 0 is passed with the given height, and with
                // BasedOnHeight the width follows from the ratio, so height 100 and ratio 1.5 give
                // width 150.
                Sprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                Sprite.aspectRatio = Items[(int)ItemType].AspectRatio;
                Sprite.SetDimensions(0, SpriteHeight);
            }
            else
            {
                Debug.LogError(
                    "SetItemUISprite: El item especificado de id " + (
                        int)ItemType + " no existe en ItemsData.xml. " + ItemType);
            }
        }
    }

    /// <summary>
    /// Entries keep null strings and an aspect ratio of 0 until the XML fills them.
    /// </summary>
    public struct ItemData
    {
        public string NameID;
        public string Icon;
        public float AspectRatio;
    }
}
