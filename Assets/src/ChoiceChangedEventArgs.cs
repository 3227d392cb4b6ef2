/*
 * Event data that carries the image-generation resource for a changed choice; the resource can be
 * replaced after construction.
 */
using System;
using System.Linq.Expressions;

using LibMETIER.Images;

public class ChoiceChangedEventArgs : EventArgs
{
  private RessourceGenerationImage _ressource;

  public ChoiceChangedEventArgs(RessourceGenerationImage ressource)
  {
    this._ressource = ressource;
  }

  public RessourceGenerationImage Ressource
  {
    get { return this._ressource; }
    set { this._ressource = value; }
  }
}
