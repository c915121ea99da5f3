/*
 * Parameterless callbacks signalling that builds were imported or settings were saved.
 */
using AutoLoL.Controls;
using AutoLoL.Entities;
using AutoLoL.Tabs;

namespace AutoLoL.Tabs
{
    public delegate void BuildsImportedHandler();

    public delegate void SettingsSavedHandler();
}
