/*
 * A XAML markup extension that supplies, when the markup loads, whatever
 * TranslationHelper.Translate returns for Key.
 */
using System;
using System.Windows.Markup;
using Server.Helpers;
using Infra.Helpers;
using System.Windows;
using System.Windows.Controls;

namespace UIResources.MarkupExtensions
{
    public class MLExtension : MarkupExtension
    {

        public string Key { get; set; }


        public override object ProvideValue(IServiceProvider serviceProvider)
        {

            return TranslationHelper.Translate(Key);
        }




    }
}
