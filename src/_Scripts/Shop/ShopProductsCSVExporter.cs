/*
 * Builds CSV text listing shop products: a header line, then one row per product in the header's
 * column layout, with prices in millionths of the currency unit.
 */
using _Scripts.Localization;
using Nordedor.Framework.Core.Logging;
using Nordedor.Framework.Localization;
using Nordedor.Framework.Shop.ScriptableObjects;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace _Scripts.Shop
{
    public class ShopProductsCSVExporter
    {
        public const string CSV_Template =
            "Product ID,Published State,Purchase Type,Auto Translate,Locale; Title; Description,Auto Fill Prices,Price,Pricing Template ID";

        public static string CreateCsv(List<ShopProduct> products)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(CSV_Template);
            foreach (var product in products)
            {
                sb.AppendLine(CreateProductRow(product));
            }
            return sb.ToString();
        }

        static string CreateProductRow(ShopProduct product)
        {
            // Locale, title and description share one field separated by semicolons, matching the
            // combined header column.
            return product._ProductId + ", published, managed_by_android, false, en_US; " + product._ProductName + "; " +
                   product._ProductDescription + ",true, " + GetPrice(product)+",";
        }

        static string GetPrice(ShopProduct product)
        {
            if (product.Price != 0)
            {
                return FormatPrice(product.Price);
            }
            else
            {
                // With no numeric Price, the price is parsed from the first match of digits, an
                // optional dot or comma, and digits.
                return FormatPrice(decimal.Parse(Regex.Match(product._ProductPrice, @"[0-9]*[.,]?[0-9]*").Value));
            }
          
        }

        static string FormatPrice(decimal price)
        {
            int cms = 1000000;
            // For example, 0.99 becomes 990000.
            return (price * cms).ToString("F0");
        }
      
    }
}
